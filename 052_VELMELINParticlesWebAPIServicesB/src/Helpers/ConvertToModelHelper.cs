/*
 * Reads every numeric fact of the BFT database, closed-table and open-table alike, with its
 * dimension values, and turns each result row into a BFTRow added to one BFTReport. For each row
 * it attaches the column and row ordinates found in the table's axis mapping through
 * OrdinateHelper, then any non-empty context values as dimension concepts whose labels come from
 * the context mapping. The Context column names are read from the schema before the main query,
 * since they depend on which keys were used when the database was created. Scheme and identifier
 * come from the base report, not from the database.
 */
namespace VELMELIN.Particles.WebAPI.Services.BFTService.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using VELMELIN.DAL.Connector;
    using VELMELIN.Particles.WebAPI.Services.BFTModels;
    using VELMELIN.Particles.WebAPI.Services.BFTService.Models;
    using VELMELIN.RTK.DPM.DTO.Enums;
    using VELMELIN.RTK.DPM.DTO.Model;
    using VELMELIN.RTK.ReportRepository;

    /// <summary>
    /// A helper that extracts all the rows of all the tables from the <see cref="IDatabase"/>
    /// and converts these rows to an <see cref="IBFTReport"/>.
    /// </summary>
    internal class ConvertToModelHelper
    {
        /// <summary>
        /// Both UNION ALL branches must list the same columns. Closed-table facts have no context,
        /// so the first branch LEFT JOINs Context on 1=0, which never matches and fills every Con.*
        /// column with NULL. All other joins are inner joins, so a fact whose dimension row is
        /// missing is left out of the result.
        /// </summary>
        private const string SELECT_QUERY = 
            "SELECT data.Value,\n" +
            "       date.Date,\n" +
            "       date.Quarter,\n" +
            "       date.Year,\n" +
            "       date.Month,\n" +
            "       date.Day,\n" +
            "        data.Unit,\n" +
            "        data.Decimal,\n" +
            "       [table].Table_Group,\n" +
            "       [table].Table_Name,\n" +
            "       [table].Table_Label,\n" +
            "       rcCode.Row_Code,\n" +
            "       rcCode.Column_Code,\n" +
            "       rcCode.Page_Code,\n" +
            "       report.Report_Name,\n" +
            "       module.Module_Code,\n" +
            "       module.Module_Label,\n" +
            "       Con.*\n" +
            "  FROM Fact_ClosedTables_Numeric data\n" +
            "       JOIN\n" +
            "       Dim_Date date ON data.Date_ID = date.ID\n" +
            "       JOIN\n" +
            "       Dim_Table [table] ON data.Table_ID = [table].ID\n" +
            "       JOIN\n" +
            "       Dim_RCCode rcCode ON data.RCCode_ID = rcCode.ID\n" +
            "       JOIN\n" +
            "       Dim_Report report ON data.Report_ID = report.ID\n" +
            "       JOIN\n" +
            "       Dim_Module module ON data.Module_ID = module.ID   \n" +
            "       LEFT JOIN\n" +
            "       Context Con on 1=0\n" +
            "\n\n" +
            "union all\n\n" +
            "select Fot.Value,\n" +
            "       date.Date,\n" +
            "       date.Quarter,\n" +
            "       date.Year,\n" +
            "       date.Month,\n" +
            "       date.Day,\n" +
            "        Fot.Unit,\n" +
            "        Fot.Decimal,\n" +
            "       [table].Table_Group,\n" +
            "       [table].Table_Name,\n" +
            "       [table].Table_Label,\n" +
            "       rcCode.Row_Code,\n" +
            "       rcCode.Column_Code,\n" +
            "       rcCode.Page_Code,\n" +
            "       report.Report_Name,\n" +
            "       module.Module_Code,\n" +
            "       module.Module_Label,\n" +
            "       Con.*\n" +
            "FROM Context Con JOIN\n" +
            "Fact_OpenTables_Numeric Fot ON Fot.Context_ID = Con.ID\n" +
            "JOIN\n" +
            "       Dim_Date date ON Fot.Date_ID = date.ID\n" +
            "       JOIN\n" +
            "       Dim_Table [table] ON Fot.Table_ID = [table].ID\n" +
            "       JOIN\n" +
            "       Dim_RCCode rcCode ON Fot.RCCode_ID = rcCode.ID\n" +
            "       JOIN\n" +
            "       Dim_Report report ON Fot.Report_ID = report.ID\n" +
            "       JOIN\n" +
            "       Dim_Module module ON Fot.Module_ID = module.ID;\n";
    
        private const string CONTEXT_COLUMNS = "PRAGMA table_info('Context');";

        /// <summary>
        /// Transforms the data of the <paramref name="database"/> into a <see cref="IBFTReport"/>.
        /// </summary>
        /// <param name="database">Database that will supply the data.</param>
        /// <param name="tableClosedAxisMapping">Mapping between a table code and its ordinates per axis orientation.</param>
        /// <param name="contextmapping">Mapping between context concepts id and its column label.</param>
        /// <param name="baseReport">Base report that was load to the database.</param>
        /// <returns>A report model.</returns>
        public IBFTReport BuildBFTReportModel(
            IDatabase database,
            IReadOnlyDictionary<string, IReadOnlyDictionary<AxisOrientation, IEnumerable<OrdinateParentMapping>>> tableClosedAxisMapping,
            Dictionary<string, string> contextmapping,
            IReport baseReport)
        {
            var bftReport = new BFTReport();

            var ordinateHelper = new OrdinateHelper();

            var context = this.GetContextTableColumns(database);

            using (var reader = database.ExecuteReader(SELECT_QUERY))
            {
                while (reader.Read())
                {
                    // Table_Name feeds TableCode and Table_Label feeds TableName. ToString on a
                    // NULL column yields an empty string, because the reader returns DBNull for
                    // it.
                    var bftRow = new BFTRow
                    {
                        Value = reader["Value"],
                        Date = Convert.ToDateTime(reader["Date"]),
                        Quarter = Convert.ToInt32(reader["Quarter"]),
                        Year = Convert.ToInt32(reader["Year"]),
                        Month = Convert.ToInt32(reader["Month"]),
                        Day = Convert.ToInt32(reader["Day"]),                  
                        TableGroup = reader["Table_Group"].ToString(),
                        TableCode = reader["Table_Name"].ToString(),
                        TableName = reader["Table_Label"].ToString(),
                        RowCode = reader["Row_Code"].ToString(),
                        ColumnCode = reader["Column_Code"].ToString(),
                        PageCode = reader["Page_Code"].ToString(),
                        ReportName = reader["Report_Name"].ToString(),
                        ModuleCode = reader["Module_Code"].ToString(),
                        ModuleLabel = reader["Module_Label"].ToString(),
                        Unit = reader["Unit"].ToString(),
                    };

                    object resultDec = reader["Decimal"];
                    // Decimal may be NULL in both fact tables, so DBNull becomes null instead of
                    // going through Convert.ToInt32.
                    bftRow.Decimal = resultDec is DBNull ? null : (int?) Convert.ToInt32(resultDec);

                    // The indexer throws if the table code is missing from the mapping, and the
                    // two lookups below likewise need both COLUMNS and ROWS entries for every
                    // table.
                    var ordinateaxis = tableClosedAxisMapping[bftRow.TableCode];

                    // An empty axis skips the lookup. Otherwise the ordinate is found by prefixing
                    // its concept code with c, so concept code 010 matches ColumnCode c010; Single
                    // throws when no ordinate or more than one matches.
                    if (ordinateaxis[AxisOrientation.COLUMNS].Any())
                        ordinateHelper.GetXOrdinates(
                            bftRow,
                            ordinateaxis[AxisOrientation.COLUMNS]
                            .Single(x => $"c{x.Current.Code.ConceptCode}" == bftRow.ColumnCode));
                    // Same as the column lookup with the r prefix, so row code r020 matches
                    // concept code 020.
                    if (ordinateaxis[AxisOrientation.ROWS].Any())
                        ordinateHelper.GetYOrdinates(
                            bftRow,
                            ordinateaxis[AxisOrientation.ROWS]
                                .Single(x => $"r{x.Current.Code.ConceptCode}" == bftRow.RowCode));

                    // For closed-table rows every context column is NULL and so is skipped; for
                    // open-table rows each filled column becomes a concept coded by the column
                    // name and labelled by the mapping value, and Single throws if the mapping has
                    // no key equal to that column name.
                    foreach (var item in context)
                    {
                        if (!string.IsNullOrEmpty(reader[item].ToString()))
                        {
                            bftRow.AddDimensionConcept(new DimensionConcept(
                                contextmapping.Single(x => x.Key == item).Value,
                                item), 
                            reader[item]);
                        }
                    }

                    bftRow.Scheme = baseReport.Scheme;
                    bftRow.Identifier = baseReport.Identifier;                      

                    bftReport.AddBFTRow(bftRow);
                }
            }
        
            return bftReport;
        }

        /// <summary>
        /// Returns the columns associated with the Context table.
        /// </summary>
        /// <param name="database">Reference to the database.</param>
        /// <returns>List of strings with the coluimns related to the context.</returns>
        private IEnumerable<string> GetContextTableColumns(IDatabase database)
        {
            var columns = new List<string>();

            using (var reader = database.ExecuteReader(CONTEXT_COLUMNS))
            {
                while (reader.Read())
                {
                    columns.Add(reader.GetString(1));
                }
            }
        
            // Skip(1) drops ID, the Context table's first declared column, leaving only the
            // columns added for context keys; with no keys the result is empty.
            return columns.Skip(1);
        }
    }
}
