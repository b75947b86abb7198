/*
 * Fills DDS repositories with random rows and commits them. GenerateInstanceData walks every table
 * in the mapping and calls GenerateValues once per row; each row gets its context from the context
 * value factory, keyed by row index, and its facts from the random value factory, with each fact
 * column skipped at random. CreateTableMultiplicator gives the per-table row counts for a module's
 * open tables, and SaveInstance commits every repository afterwards.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.InstanceGenerator.Models;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.InstanceGenerator;

public class InstanceGeneratorHelper : GeneratorBase, IInstanceGeneratorHelper
{
    private readonly IRandomValueFactory _randomValueFactory;
    private readonly IMemberRepository _memberRepository;
    private readonly IHierarchyNodeRepository _hierarchyNodeRepository;
    private readonly IContextValueFactory _contextValueFactory;
    private readonly ILogger _logger;

    public InstanceGeneratorHelper(IRandomValueFactory randomValueFactory, IMemberRepository memberRepository, 
        ITableRepository tableRepository, IAxisRepository axisRepository, IHierarchyNodeRepository hierarchyNodeRepository,
        IContextValueFactory contextValueFactory, ILogger<InstanceGeneratorHelper> logger)
        : base(tableRepository, axisRepository)
    {
        _randomValueFactory = randomValueFactory;
        _memberRepository = memberRepository;
        _hierarchyNodeRepository = hierarchyNodeRepository;
        _contextValueFactory = contextValueFactory;
        _logger = logger;
    }

    /// <summary>
    /// Tables missing from tableMultiplicator get one row at index 0; listed tables get their
    /// configured count, but only when they have an open-axis context column, otherwise one row.
    /// Example: a listed open table with value 5 gets rows 0 to 4.
    /// </summary>
    public void GenerateInstanceData(IReadOnlyDictionary<IDdsStructure, IDdsRepository> mapping, double emptinessProbability, IEnumerable<KeyValuePair<TableCode, int>> tableMultiplicator, IRangesConfiguration factRangeConfiguration)
    {
        foreach (var table in mapping.Keys)
        {
            _logger.LogDebug("Creating random values for table {table}.", table.Table.TableCode.BusinessCode);

            if (!tableMultiplicator.Any(x => x.Key == table.Table.TableCode))
            {
               GenerateValues(table, mapping[table], emptinessProbability, factRangeConfiguration);
               continue;
            }

            var rowMultiplicator = 1;
            if (table.Columns.Any(x => x is IDdsContextColumn ddsContextColumn && ddsContextColumn.Axis is IOpenAxis)
                 && tableMultiplicator.Any(x => x.Key == table.Table.TableCode))
                rowMultiplicator = tableMultiplicator.Single(x => x.Key == table.Table.TableCode).Value;

            // Passing i as the row number makes the open-axis context values differ between rows
            // of the same table.
            for (int i = 0; i < rowMultiplicator; i++)
                GenerateValues(table, mapping[table], emptinessProbability, factRangeConfiguration, i);
        }
    }

    /// <summary>
    /// Same listing as InputGenerator builds: each open table of the module paired with
    /// openTableRows.
    /// </summary>
    public IEnumerable<KeyValuePair<TableCode, int>> CreateTableMultiplicator(ModuleCode moduleCode, int openTableRows)
    {
        var tableMultiplicator = new List<KeyValuePair<TableCode, int>>();
        var openTables = GetOpenTables(moduleCode);
        foreach (var openTable in openTables)
            tableMultiplicator.Add(new KeyValuePair<TableCode, int>(openTable.TableCode, openTableRows));
        return tableMultiplicator;
    }

    /// <summary>
    /// Creates one row in the repository and fills it; currentRowNumber only affects the context
    /// columns.
    /// </summary>
    private void GenerateValues(IDdsStructure ddsStructure, IDdsRepository ddsRepository, double emptinessProbability, IRangesConfiguration factRangeConfiguration, int currentRowNumber = 0)
    {
        var row = ddsRepository.CreateNewRow();
        PopulateContext(ddsStructure, row, currentRowNumber, factRangeConfiguration);
        PopulateFacts(ddsStructure, row, emptinessProbability, factRangeConfiguration);
    }

    private void PopulateContext(IDdsStructure ddsStructure, IDdsRepositoryRow row, int currentRowNumber, IRangesConfiguration factRangeConfiguration)
    {
        foreach (var contextColumn in ddsStructure.ContextColumns)
            row[contextColumn] = _contextValueFactory.GetContextValue(contextColumn, currentRowNumber, factRangeConfiguration);
    }

    private void PopulateFacts(IDdsStructure ddsStructure, IDdsRepositoryRow row, double emptinessProbability, IRangesConfiguration factRangeConfiguration)
    {
        // The filter runs once per fact column, so each is skipped independently: with
        // emptinessProbability 0.3 about 30 percent of fact columns stay empty, with 0 almost
        // none, and with 1 or more all of them.
        foreach (var factColumn in ddsStructure.FactColumns.Where(column => ShouldDataBeGenerated(emptinessProbability)))
        {
            if (factColumn.DataType == DataType.Member)
            {
                // A member fact draws from the non-abstract nodes of the hierarchy named by the
                // cell's metric code, resolved to members, with no default member given.
                var possibleMembers = _hierarchyNodeRepository.GetFlatHierarchyNodes(factColumn.Cell.MetricCode.Value)
                                                              .Where(node => !node.IsAbstract)
                                                              .Select(x => _memberRepository.GetByCode(x.MemberCode));
                row[factColumn] = GetMemberValue(possibleMembers);
                continue;
            }

            row[factColumn] = GetValue(factColumn.DataType, factRangeConfiguration);
        }
    }

    private bool ShouldDataBeGenerated(double emptinessProbability)
    {
        // Returns true when a uniform draw in [0, 1) exceeds the probability, for example a draw
        // of 0.42 against 0.3 gives true.
        var dataCoverage = RandomHelper.Instance.NextDouble();
        return dataCoverage > emptinessProbability;
    }

    private object GetValue(DataType dataType, IRangesConfiguration factRangeConfiguration) => _randomValueFactory.GetValue(dataType, factRangeConfiguration);

    private object GetMemberValue(IEnumerable<IMember> possibleMembers) => _randomValueFactory.GetMemberValue(possibleMembers);

    /// <summary>
    /// Commits each repository in the mapping in turn.
    /// </summary>
    public void SaveInstance(IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsMapping)
    {
        foreach (var repository in ddsMapping.Values)
            repository.CommitChanges();
    }
}

internal static class RandomHelper
{
    /// <summary>
    /// One shared generator, seeded from a new GUID's hash so that successive runs give different
    /// sequences.
    /// </summary>
    public static Random Instance { get; } = new Random(Guid.NewGuid().GetHashCode());
}
