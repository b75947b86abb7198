/*
 * Builds the CSV model for an open table, with one row for each datapoint key the datapoints
 * mapper returns. Each row holds the key, a fact that bundles that datapoint's fact columns with
 * its structure's repository and the report, and one cell for each extra column the table
 * declares. The writer later expands each fact into one record per repository row.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export
{
    public class DimensionalCsvTableMapper : ICsvTableMapper
    {
        private readonly IDatapointsMapper _datapointsMapper;
        public DimensionalCsvTableMapper(IDatapointsMapper datapointsMapper)
        {
            _datapointsMapper = datapointsMapper;
        }
        public CsvModel.CsvModel Map(TableJson table, IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsMapping, IReport report, IEnumerable<IDdsStructure> tableDdsStructures) 
        {
            // The header is always "datapoint" and "factValue" followed by the table's other
            // column names in order. Each row adds its cells in that same order, which is why the
            // loop below skips the first two names.
            var columns = new List<string> { "datapoint", "factValue" }.Concat(table.OtherColumnsNames).ToList();
            var csvRows = new List<CsvRow>();

            var mappings = _datapointsMapper.Map(table, tableDdsStructures);
            foreach(var mapping in mappings)
            {
                var row =  new List<ICsvColumn>
                {
                    new CsvColumn<string>(mapping.Key),
                    new CsvColumn<Fact>(new Fact(mapping.Value.FactColumns, ddsMapping[mapping.Value.DdsStructure], report))
                };

                foreach(var column in columns.Skip(2))
                {
                    // A column named "unit" gets a currency context that is resolved per
                    // repository row at write time. Any other name is looked up in the mapping's
                    // context columns.
                    if(column == "unit")
                        row.Add(new CsvColumn<ICurrencyContext>(new CurrencyContext(mapping.Value.FactColumns, report)));
                    else
                        row.Add(new CsvColumn<IDdsContextColumn>(mapping.Value.ContextColumns[column]));        
                }
                csvRows.Add(new CsvRow(row));
            }
            var header = new CsvRow(columns.Select((x) => new CsvColumn<string>(x)));

            return new CsvModel.CsvModel(header, csvRows);
        }
    }
}
