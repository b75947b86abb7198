/*
 * Builds a single-row CSV model for one table. Each datapoint mapping adds a header named by its
 * key and a Fact cell bound to its fact columns, the repository for its DDS structure and the
 * report; context column cells follow, named by their keys. Headers and cells are added in the
 * same loops, so the i-th header names the i-th cell.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.Particles.ReportRepository;
using CsvHelper;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public class RCCsvTableMapper : ICsvTableMapper
{
    private readonly IDatapointsMapper _datapointsMapper;

    public RCCsvTableMapper(IDatapointsMapper datapointsMapper)
    {
        _datapointsMapper = datapointsMapper;
    }

    public CsvModel.CsvModel Map(
        TableJson table,
        IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsMapping,
        IReport report,
        IEnumerable<IDdsStructure> tableDdsStructures
    )
    {
        IReadOnlyDictionary<string, DatapointMapping> datapointMappings =
            _datapointsMapper.Map(table, tableDdsStructures);
        var headerColumns = new List<string>();
        var bodyColumns = new List<ICsvColumn>();

        // Context columns come only from the first mapping and serve every datapoint; First()
        // throws on an empty mapping set, which ReportBuilder catches per table.
        IReadOnlyDictionary<string, IDdsContextColumn> contextColumns = datapointMappings.First().Value.ContextColumns;

        foreach (KeyValuePair<string, DatapointMapping> dataPointMapping in datapointMappings)
        {
            headerColumns.Add(dataPointMapping.Key);
            // The indexer throws KeyNotFoundException when a datapoint's DDS structure is absent
            // from ddsMapping.
            bodyColumns.Add(
                new CsvColumn<Fact>(
                    new Fact(
                        dataPointMapping.Value.FactColumns,
                        ddsMapping[dataPointMapping.Value.DdsStructure],
                        report
                    )
                )
            );
        }

        foreach (var contextColumn in contextColumns)
        {
            headerColumns.Add(contextColumn.Key);
            bodyColumns.Add(new CsvColumn<IDdsContextColumn>(contextColumn.Value));
        }

        var headerRow = new CsvRow(headerColumns.Select(x => new CsvColumn<string>(x)));
        var bodyRow = new CsvRow(bodyColumns);
        return new CsvModel.CsvModel(headerRow, new[] { bodyRow });
    }
}
