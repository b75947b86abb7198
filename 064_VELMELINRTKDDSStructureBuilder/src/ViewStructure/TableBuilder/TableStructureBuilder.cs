namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.TableBuilder
{
    using DPM.DTO.Repository;
    using Helpers;
    using Models;

    /// <summary>
    /// This class provides access to all headers and their metrics/memberItems. Headers include the rows, columns, sheets herarchies of members and their properties and metrics.
    /// Can provide the user with the headers wanted / asked in the constructor for a subset of these headers.
    /// </summary>
    public class TableStructureBuilder
    {
        /// <summary>
        /// defines to generate headers structure
        /// </summary>
        private HeaderStructureBuilder headerBuilder;

        /// <summary>
        /// defines to generate greyouts structure
        /// </summary>
        private GreyoutsBuilder greyoutsBuilder;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableStructureBuilder"/> class.
        /// Consturctor to initialize the header generator and existing greyout generator objcts
        /// </summary>
        /// <param name="axisRepository">axis repository instance</param>
        /// <param name="ordinateRepository">ordinate repository instance</param>
        /// <param name="nodeRepository">node repository instance</param>
        /// <param name="dimensionRepository">dimension repository instance</param>
        /// <param name="domainRepository">domain repository instance</param>
        /// <param name="metricRepository">metric repository instance</param>
        /// <param name="tableRepository">table repository instance</param>
        public TableStructureBuilder(IAxisRepository axisRepository, IOrdinateRepository ordinateRepository, IHierarchyNodeRepository nodeRepository, IDimensionRepository dimensionRepository, IDomainRepository domainRepository, IMetricRepository metricRepository, ITableRepository tableRepository)
        {
            // The header builder is reused for all three orientations, and it keeps the current
            // orientation in a field between steps.
            this.headerBuilder = new HeaderStructureBuilder(axisRepository, ordinateRepository, nodeRepository, dimensionRepository, domainRepository, metricRepository);
            this.greyoutsBuilder = new GreyoutsBuilder(tableRepository);
        }

        /// <summary>
        /// Builder called to generate headers for the tables
        /// </summary>
        /// <param name="TableCode">Table code to process headers</param>
        /// <param name="instanceID">instance identifier stored on the structure</param>
        /// <returns> table headers, metrics and cell elements object</returns>
        public TableStructure Build(ViewStructureCode TableCode, int instanceID)
        {
            // Each call fills a new structure, so results from earlier calls are not shared.
            TableStructure tableStructure = new TableStructure();
            tableStructure.InstanceID = instanceID;
            tableStructure.TableCode = TableCode;
            // Column axes fill the columns and row axes fill the rows, while sheet axes give
            // the sheets. Swapping rows and columns would transpose the table.
            tableStructure.EditableColumns = this.headerBuilder.Build(DPM.DTO.Enums.AxisOrientation.COLUMNS, TableCode);
            tableStructure.EditableRows = this.headerBuilder.Build(DPM.DTO.Enums.AxisOrientation.ROWS, TableCode);
            tableStructure.EditableSheets = this.headerBuilder.Build(DPM.DTO.Enums.AxisOrientation.SHEETS, TableCode);
            // Greyouts are built after all three header sets, because the greyout mapper receives
            // the filled structure.
            tableStructure.Greyouts = this.greyoutsBuilder.Build(tableStructure);


            TableStructureHelper tbHelper = new TableStructureHelper();
            // The flat list is appended to, not replaced. Its order is rows, then columns, then
            // sheets, each tree depth-first.
            tableStructure.flatHeaderList.AddRange(tbHelper.GetFlatHeadersList(tableStructure));
           // Runs last, once the headers and the flat list are in place.
           tableStructure.GetTableType();

            return tableStructure;
        }
    }
}
