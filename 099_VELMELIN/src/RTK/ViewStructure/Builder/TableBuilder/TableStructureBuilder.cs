/*
 * Assembles a TableStructure for one table and instance. Build fills the column, row and sheet
 * headers through HeaderStructureBuilder, then the greyed-out cells, then a flattened list of all
 * headers, and finally calls GetTableType. The order matters: greyouts are mapped against the
 * structure's headers, and the flat list is taken from the finished header trees.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.TableBuilder
{
    public class TableStructureBuilder
    {
        private HeaderStructureBuilder headerBuilder;

        private IAxisRepository axisRepository;
        private IOrdinateRepository ordinateRepository;

        private GreyoutsBuilder greyoutsBuilder;

        public TableStructureBuilder(IAxisRepository axisRepository, IOrdinateRepository ordinateRepository, IHierarchyNodeRepository nodeRepository, IDimensionRepository dimensionRepository, IDomainRepository domainRepository, IMetricRepository metricRepository, ITableRepository tableRepository)
        {
            // Both helper builders share the repositories passed in here.
            headerBuilder = new HeaderStructureBuilder(axisRepository, ordinateRepository, nodeRepository, dimensionRepository, domainRepository, metricRepository);
            greyoutsBuilder = new GreyoutsBuilder(tableRepository);
            this.axisRepository = axisRepository;
            this.ordinateRepository = ordinateRepository;
        }

        public ITableStructure Build(ICode TableCode, int instanceID)
        {
            var tableStructure = new TableStructure();
            tableStructure.InstanceID = instanceID;
            tableStructure.TableCode = TableCode;
            // Each call also resets the orientation that the header builder holds, so the three
            // calls are independent of one another.
            tableStructure.EditableColumns = this.headerBuilder.Build(AxisOrientation.COLUMNS, TableCode);
            tableStructure.EditableRows = this.headerBuilder.Build(AxisOrientation.ROWS, TableCode);
            tableStructure.EditableSheets = this.headerBuilder.Build(AxisOrientation.SHEETS, TableCode);
            // Built after the headers and the table code are set, because the greyout mapper reads
            // the structure.
            tableStructure.Greyouts = this.greyoutsBuilder.Build(tableStructure);

            var tableStructureHelper = new TableStructureHelper();
            tableStructure.flatHeaderList.AddRange(tableStructureHelper.GetFlatHeadersList(tableStructure));
            // Called last, once headers, greyouts and the flat list are all in place.
            tableStructure.GetTableType();

            return tableStructure;
        }
    }
}
