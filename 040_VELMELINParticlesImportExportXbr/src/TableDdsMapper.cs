using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class TableDdsMapper : ITableDdsMapper
{
    private readonly ITableJsonDeserializer _tableJsonDeserializer;
    private readonly ILogger _logger;

    public TableDdsMapper(ITableJsonDeserializer tableJsonDeserializer, ILogger<TableDdsMapper> logger)
    {
        _tableJsonDeserializer = tableJsonDeserializer;
        _logger = logger;
    }

    public IEnumerable<CsvTableMapping> GetCsvTablesMapping(IEnumerable<IDdsStructure> ddsStructures, ModuleJson moduleJson)
    {
        //Group in-DDS tables with identical json data. The grouping is required because
        //there might be different tables in the DDS that might use the same json mapping.
        //There is a 1:1 relation between a csv, json and its output DDS table while json
        //and csv might be reused more than once.
        var tableGroups = ddsStructures
            .Where(HasJson)
            .GroupBy(ddsStructure => Convert.ToBase64String(GetJson(ddsStructure)));

        //Compute the final mapping object.
        var tableMappings =
            tableGroups.Select(tableGroup =>
                {
                    // All structures in a group carry identical JSON bytes, so deserializing the
                    // first one stands for the whole group.
                    var tableJson = _tableJsonDeserializer.Deserialize(GetJson(tableGroup.First()));
                    return new CsvTableMapping(
                        tableGroup.Select(x => x),
                        ResolveFileName(tableJson, moduleJson),
                        tableJson);
                })
                .ToList();
        
        // ToList forces deserialization and file name resolution here, so their errors surface now
        // rather than on later enumeration.
        return tableMappings;
    }

    private string ResolveFileName(TableJson tableJson, ModuleJson moduleJson)
    {
        // Single throws when no module table, or more than one, uses this template name.
        return moduleJson.Tables.Values.Single(tab => tab.Template == tableJson.Name).Url;
    }

    private bool HasJson(IDdsStructure ddsStructure)
    {
        // A table without a byte array under CsvJson is skipped with a warning instead of failing
        // the whole import.
        var hasJson = ddsStructure.Table.ExternalCodes.TryGetValue("CsvJson", out var jsonObj) && jsonObj is byte[];

        if (!hasJson)
            _logger.LogWarning("Table {tableName} has no json data.", ddsStructure.Table.TableCode.BusinessCode);

        return hasJson;
    }
    
    private byte[] GetJson(IDdsStructure ddsStructure)
    {
        // Only called after HasJson has passed, so the cast yields a value here.
        return (ddsStructure.Table.ExternalCodes["CsvJson"] as byte[])!;
    }
}
