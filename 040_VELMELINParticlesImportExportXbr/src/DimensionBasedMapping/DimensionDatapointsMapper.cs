/*
 * Maps each datapoint of a JSON table to the DDS fact columns whose non-default explicit
 * categorisation equals the datapoint's, checking the metric too when a concept is given, and to
 * the context columns for the table's fact value dimensions. Map first indexes every fact column
 * of the given structures with its categorisation set and owning structure. MapDatapoint then
 * takes columns from that shared index one datapoint at a time and removes each matched column, so
 * no later datapoint can claim it. Failures are logged per datapoint and reported together as one
 * TableMappingException at the end.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.DimensionBasedMapping;

public class DimensionDatapointsMapper : IDatapointsMapper
{
    private readonly ICategorisationRepository _categorisationRepository;
    private readonly IQNameMappingHelper _qnameMappingHelper;
    private readonly IDimensionRepository _dimensionRepository;
    private readonly ILogger _logger;

    public DimensionDatapointsMapper(
        ICategorisationRepository categorisationRepository,
        IQNameMappingHelper qnameMappingHelper,
        ILogger<DimensionDatapointsMapper> logger,
        IDimensionRepository dimensionRepository)
    {
        _categorisationRepository = categorisationRepository;
        _qnameMappingHelper = qnameMappingHelper;
        _logger = logger;
        _dimensionRepository = dimensionRepository;
    }

    public IReadOnlyDictionary<string, DatapointMapping> Map(TableJson table, IEnumerable<IDdsStructure> ddsStructures)
    {
        // This dictionary holds the DDS Fact Column as the key and the categorisation is should have and its corresponding DDS structure on the value
        var currentFactColumnsOfTable = new Dictionary<IDdsFactColumn, (IEnumerable<IExplicitCategorisation>, IDdsStructure)>();
        foreach (var ddsStructure in ddsStructures)
        {
            var categorisationMappings = CreateDdsFactColumnCategorisationMapping(ddsStructure.FactColumns);
            foreach (var mapping in categorisationMappings)
            {
                // Add throws if the same fact column object was already indexed from another
                // structure.
                currentFactColumnsOfTable.Add(mapping.Key, (mapping.Value, ddsStructure));
            }
        }

        var datapointMappings = new Dictionary<string, DatapointMapping>();
        var success = true;
        foreach (var datapoint in table.DataPoints)
        {
            var dpResult = MapDatapoint(table, currentFactColumnsOfTable, datapoint);
            if (dpResult is null)
            {
                // The loop keeps going after a failure, so every datapoint that can't be mapped
                // gets its own warning before the single exception below.
                success = false; 
                continue;
            }
            
            datapointMappings.Add(datapoint.Key, dpResult);
        }

        if (!success)
        {
            throw new TableMappingException($"Failed to map {table.Name} table's datapoints. See logs for more details.", table.Name);
        }

        return datapointMappings;
    }

    private DatapointMapping? MapDatapoint(
        TableJson table, 
        IDictionary<IDdsFactColumn, (IEnumerable<IExplicitCategorisation>, IDdsStructure)> ddsColumnMapping, 
        KeyValuePair<string, DataPointJson> datapoint)
    {
        try
        {
            var factColumns = GetFactColumns(table.Namespaces, ddsColumnMapping.Select(x => (x.Key, x.Value.Item1)), datapoint.Value, table.Name);
            // All matched columns must belong to one structure. Single throws when they span
            // several structures, and the catch turns that into a failed datapoint.
            var ddsStructure = factColumns.Select(f => ddsColumnMapping[f].Item2).Distinct().Single();
            // Keys are the fact value's dimension values without the leading '$', so "$dim1"
            // becomes "dim1". Each value is the structure's context column for the dimension named
            // by the key's QName, and GetContextColumn throws if there is none.
            var contextMapping = table.FactValue.Dimensions
                .ToDictionary(dim => dim.Value.TrimStart('$'), dim => GetContextColumn(ddsStructure.ContextColumns, GetQName(table.Namespaces, dim.Key)));
            
            // Matched columns leave the shared index only after everything above has succeeded, so
            // a failed datapoint takes nothing. Removing here is allowed because factColumns
            // enumerates the list built in GetFactColumns, not the dictionary.
            foreach (var factCol in factColumns)
            {
                ddsColumnMapping.Remove(factCol);
            }
            return new DatapointMapping(factColumns, contextMapping, ddsStructure);
        }
        catch (Exception e)
        {
            // Any exception, such as an unknown namespace prefix or a missing context column, is
            // logged here and turned into null for Map to count as a failure.
            _logger.LogWarning(e, "Failed to map datapoint {Datapoint} from table {TableName}", datapoint.Key, table.Name);
            return null;
        }
    }

    private IEnumerable<IDdsFactColumn> GetFactColumns(IReadOnlyDictionary<string, string> namespaces, IEnumerable<(IDdsFactColumn, IEnumerable<IExplicitCategorisation>)> factColumns, DataPointJson dataPoint, string tableName)
    {
        // Only keys containing ':' are taken as explicit dimensions, so plain keys such as
        // "concept" are skipped. Default members are dropped here, as they are on the column side,
        // so a datapoint that states a dimension's default member still matches a column that
        // leaves it out.
        var explicitDimensions = dataPoint.Dimensions
            .Where(dim => dim.Key.Contains(':'))
            .Select(dim => GetExplicitCategorisation(namespaces, dim))
            .Where(cat => !IsDefaultMember(cat))
            .ToHashSet();

        // A column qualifies only if its categorisation set equals the datapoint's exactly. For a
        // datapoint {p:a=p:x}, a column categorised {p:a=p:x, p:b=p:y} does not match.
        var remainingDdsFactColumnsToCategorisation = factColumns.Where(colMap => explicitDimensions.SetEquals(colMap.Item2));

        MemberCode? metricCode = null;

        // Without a concept the metric isn't checked, and columns are matched on dimensions alone.
        if (dataPoint.Dimensions.ContainsKey("concept"))
        {
            metricCode = _qnameMappingHelper.GetMetricCode(GetQName(namespaces, dataPoint.Dimensions["concept"]));
            remainingDdsFactColumnsToCategorisation = remainingDdsFactColumnsToCategorisation
                .Where(colMap => colMap.Item1.Cell.MetricCode.Value.Equals(metricCode) == true);
        }

        remainingDdsFactColumnsToCategorisation = remainingDdsFactColumnsToCategorisation.ToList(); // Avoid multiple enumeration
        if (!remainingDdsFactColumnsToCategorisation.Any())
        {
            throw new TableMappingException("Could not find dds fact column that matches the data point's categorisation.", tableName, explicitDimensions, metricCode);
        }
        
        // Several matches are not an error: all of them are returned and only a warning is logged.
        if (remainingDdsFactColumnsToCategorisation.Count() > 1 && _logger.IsEnabled(LogLevel.Warning))
        {
            if (dataPoint.Dimensions.ContainsKey("concept"))
            {
                _logger.LogWarning("Found {DatapointsCount} duplicated datapoints for categorisation {Categorisation}, with metric {Metric}.", remainingDdsFactColumnsToCategorisation.Count(), explicitDimensions, dataPoint.Dimensions["concept"]);
            }
            else
            {
                _logger.LogWarning("Found {DatapointsCount} duplicated datapoints for categorisation {Categorisation}.", remainingDdsFactColumnsToCategorisation.Count(), explicitDimensions);
            }
        }
        
        return remainingDdsFactColumnsToCategorisation.Select(x => x.Item1);
    }

    /// <summary>
    /// Splits "prefix:local" at the colon and resolves the prefix through the table's namespace
    /// map, so "p:dim" gives QName(namespaces["p"], "p", "dim"). An unknown prefix throws
    /// KeyNotFoundException, and a name without a colon throws IndexOutOfRangeException.
    /// </summary>
    private QName GetQName(IReadOnlyDictionary<string, string> namespaces, string qname)
    {
        var split = qname.Split(':');
        var ns = namespaces[split[0]];

        return new QName(ns, split[0], split[1]);
    }

    /// <summary>
    /// Builds each column's categorisation set from its table cell code, dropping default members
    /// and duplicates, so that it can be compared with SetEquals against the datapoint's set.
    /// </summary>
    private IDictionary<IDdsFactColumn, IEnumerable<IExplicitCategorisation>> CreateDdsFactColumnCategorisationMapping(IEnumerable<IDdsFactColumn> factColumns)
    {
        return factColumns.ToDictionary(col => col, col => 
            _categorisationRepository.GetCategorisations(col.Cell.TableCellCode)
                .Where(cat => !IsDefaultMember(cat))
                .ToHashSet()
                .AsEnumerable());
    }

    private IExplicitCategorisation GetExplicitCategorisation(IReadOnlyDictionary<string, string> namespaces, KeyValuePair<string, string> dimension)
    {
        var dimensionCode = _qnameMappingHelper.GetDimensionCode(GetQName(namespaces, dimension.Key));
        var memberCode = _qnameMappingHelper.GetMemberCode(GetQName(namespaces, dimension.Value));

        return new ExplicitCategorisation(dimensionCode, memberCode);
    }

    private IDdsContextColumn GetContextColumn(IEnumerable<IDdsContextColumn> contextColumns, QName dimensionQName)
    {
        // First throws InvalidOperationException when no context column carries the dimension,
        // which fails the datapoint.
        return contextColumns.First(col => IsMatchingContextColumn(col, dimensionQName));
    }

    private bool IsMatchingContextColumn(IDdsContextColumn contextColumn, QName dimensionQName)
    {
        // Open axes match on their typed dimension and semi-open axes on their explicit dimension.
        // Any other axis throws, which also fails the datapoint.
        DimensionCode dimensionCode = contextColumn.Axis switch
        {
            IOpenAxis open => open.TypedCategorisation.TypedDimensionCode,
            ISemiOpenAxis semiOpen => semiOpen.SemiOpenCategorisation.ExplicitDimensionCode,
            _ => throw new InvalidCastException("Context column's axis cannot be casted to neither open axis nor semi open axis.")
        };
        return dimensionCode == _qnameMappingHelper.GetDimensionCode(dimensionQName);
    }

    /// <summary>
    /// The categorisation's dimension code must resolve to an explicit dimension. The method
    /// returns false when that dimension has no default member.
    /// </summary>
    private bool IsDefaultMember(IExplicitCategorisation categorisation)
    {
        var dimension = _dimensionRepository.GetByCode(categorisation.ExplicitDimensionCode) as IExplicitDimension;
        if (dimension!.DefaultMemberCode == null) return false;
        return dimension.DefaultMemberCode.Equals(categorisation.MemberCode);
    }
}
