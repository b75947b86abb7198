/*
 * Maps DDS structures and their columns to SQLite table and column names. The constructor reads,
 * once, the columns-per-table limit, the columns of every table whose name matches T__%__% in each
 * attached schema, and the open-axis-to-ordinate links. GetDatabaseTableColumn builds a map the
 * first time a structure is requested and caches it. Context columns go to the structure's __C
 * table, named by their open axis's ordinate id. Fact columns are named from the ids of their
 * closed-axis ordinates and placed in an existing table that already holds that column, or else in
 * a table picked by their position.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.DPM.DTO.Repository;
using SqlKata.Execution;
using SqlKata.Extensions;
using System.Collections.Immutable;
using System.Data;
using System.Globalization;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository.Database;

public sealed class DatabaseNamesHelper : IDatabaseNamesHelper
{
    /// <summary>
    /// Maps a table id to its column names, and each column name to the physical table that holds
    /// it.
    /// </summary>
    private readonly IReadOnlyDictionary<int, IReadOnlyDictionary<string, string>> _databaseSchema;
    /// <summary>
    /// Per-structure cache filled by GetDatabaseTableColumn; a structure's map is built once and
    /// never rebuilt.
    /// </summary>
    private readonly Dictionary<IDdsStructure, Dictionary<IDdsColumn, DatabaseTableColumn>> _databaseTableColumn;
    private readonly int _columnsPerTable;
    private readonly IOrdinateRepository _ordinateRepository;
    /// <summary>
    /// Open-axis database id to its single ordinate id; this supplies the column name of each
    /// context column.
    /// </summary>
    private readonly IReadOnlyDictionary<int, int> _axisToOrdinateMapping;
    private readonly IAxisRepository _axisRepository;

    public DatabaseNamesHelper(
        QueryFactory queryFactory,
        int columnsPerTable,
        IOrdinateRepository ordinateRepository,
        IAxisRepository axisRepository)
    {
        // Any failure here, such as a missing table, no row or more than one row, falls back to
        // the columnsPerTable argument.
        try
        {
            _columnsPerTable = queryFactory
                .Query("aDDSInfo")
                .Get<int>()
                .Single();
        }
        catch
        {
            _columnsPerTable = columnsPerTable;
        }
        
        // Lists the names of the main and any attached SQLite databases, so tables spread over
        // several files are all found.
        var ddsSchemaNames = queryFactory
            .Query()
            .ForSqlite(q => q.SelectRaw("name")
                .FromRaw("pragma_database_list"))
            .Distinct()
            .Get<string>();
        
        var rows = new List<dynamic>();
        
        foreach (string schema in ddsSchemaNames)
        {
            // The escaped underscores match only names that literally start with T__ and contain a
            // second __; the PK_ID and INSTANCE columns are not data columns and are skipped.
            rows.AddRange(queryFactory
                .Query()
                .ForSqlite(q => q.SelectRaw("sm.tbl_name AS 'Table', pti.name AS 'Column'")
                    .FromRaw($"{schema}.sqlite_master sm, pragma_table_info(sm.tbl_name) pti")
                    .WhereRaw("sm.type = 'table'")
                    .WhereRaw("sm.tbl_name LIKE 'T\\_\\_%\\_\\_%' ESCAPE '\\'"))
                .WhereRaw("pti.name NOT IN ('PK_ID', 'INSTANCE')")
                .Distinct()
                .Get());
        }

        // Within one TableId a column name must appear in only one table, otherwise the inner
        // ToDictionary throws.
        _databaseSchema = rows
            .Select(x => new DatabaseTableColumn(x.Table, x.Column))
            .ToLookup(x => x.TableId, x => x)
            .ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, string>)x.ToDictionary(
                y => y.Column,
                y => y.Table));

        var axisToOrdinateMapping = new Dictionary<int, int>();
        foreach (dynamic t in queryFactory.Query()
                     .Select("mAxisOrdinate.AxisID", "mAxisOrdinate.OrdinateID")
                     .From("mAxisOrdinate")
                     .Join("mAxis", "mAxisOrdinate.AxisID", "mAxis.AxisID", "=", "inner join")
                     .Where("mAxis.IsOpenAxis", true)
                     .Distinct()
                     .Get())
        {
            // Add throws if an open axis is linked to more than one ordinate, so each open axis
            // must have exactly one.
            axisToOrdinateMapping.Add(Convert.ToInt32(t.AxisID), Convert.ToInt32(t.OrdinateID));
        }
        _axisToOrdinateMapping = axisToOrdinateMapping;
        
        _databaseTableColumn = new Dictionary<IDdsStructure, Dictionary<IDdsColumn, DatabaseTableColumn>>();
        _ordinateRepository = ordinateRepository;
        _axisRepository = axisRepository;
    }

    public string GetContextTableName(IDdsStructure ddsStructure) =>
        $"T__{Convert.ToInt32(ddsStructure.Table.ExternalCodes["DatabaseID"])}__C";

    /// <summary>
    /// Looking up a column that is not in the structure's map throws KeyNotFoundException, whether
    /// or not the map was cached already.
    /// </summary>
    public DatabaseTableColumn GetDatabaseTableColumn(IDdsStructure ddsStructure, IDdsColumn ddsColumn)
    {
        if (_databaseTableColumn.ContainsKey(ddsStructure))
            return _databaseTableColumn[ddsStructure][ddsColumn];
        
        int tableDatabaseId = Convert.ToInt32(ddsStructure.Table.ExternalCodes["DatabaseID"]);
        
        var databaseTableColumns = new Dictionary<IDdsColumn, DatabaseTableColumn>(ddsStructure.Columns.Count());

        // Sorting by axis code makes the order of context columns repeatable across calls.
        foreach (var contextColumn in ddsStructure.ContextColumns.OrderBy(x => x.Axis.AxisCode.ToString()))
        {
            int axisDatabaseId = Convert.ToInt32(contextColumn.Axis.ExternalCodes["DatabaseID"]);
            string ordinateDatabaseId = $"{_axisToOrdinateMapping[axisDatabaseId]}";
            databaseTableColumns.Add(
                contextColumn,
                new DatabaseTableColumn(
                    GetContextTableName(ddsStructure),
                    ordinateDatabaseId,
                    tableDatabaseId));
        }
        
        // Fact columns with no matching ordinate combination are left out of the mapping and so
        // are not in the cache.
        var sortedColumns = GetSortedColumns(ddsStructure.FactColumns, ddsStructure);

        // This 1-based position drives the computed table split, so with a limit of 100 the 101st
        // column starts the second table.
        int counter = 1;
        foreach (var factColumn in sortedColumns)
        {
            string tableName = GetFactTableName(tableDatabaseId, factColumn.Value, counter);
            databaseTableColumns.Add(
                factColumn.Key,
                new DatabaseTableColumn(
                    tableName,
                    factColumn.Value,
                    tableDatabaseId));
            counter++;
        }
        
        // The map is cached before the recursive call, so that call returns through the cache
        // branch.
        _databaseTableColumn.Add(ddsStructure, databaseTableColumns);

        return GetDatabaseTableColumn(ddsStructure, ddsColumn);
    }
        
    private IReadOnlyDictionary<IDdsFactColumn, string> GetSortedColumns(
        IEnumerable<IDdsFactColumn> factColumns,
        IDdsStructure ddsStructure)
    {
        var closedAxes = _axisRepository
            .GetByParent(ddsStructure.Table.TableCode)
            .Where(x => x is IClosedAxis)
            .Cast<IClosedAxis>()
            .ToImmutableList();

        // Ordinates are sorted by Order within each axis, and the axes of one orientation are
        // concatenated.
        var xAxesOrdinates = GetSortedOrdinatesForClosedAxes(closedAxes
            .Where(x => x.AxisCode.Orientation == Orientation.X))
            .ToImmutableList();

        var yAxesOrdinates = GetSortedOrdinatesForClosedAxes(closedAxes
            .Where(x => x.AxisCode.Orientation == Orientation.Y))
            .ToImmutableList();

        var zAxesOrdinates = GetSortedOrdinatesForClosedAxes(closedAxes
            .Where(x => x.AxisCode.Orientation == Orientation.Z))
            .ToImmutableList();

        // The orientation with the most ordinates comes first. The sort is stable, so ties keep
        // the X, Y, Z order.
        var immutableOrdinateGroups = GetOrientationCountSortedOrdinates(xAxesOrdinates, yAxesOrdinates, zAxesOrdinates)
            .ToImmutableList();
        
        IEnumerable<IEnumerable<IOrdinate>> ordinateGroups = Enumerable.Empty<IEnumerable<IOrdinate>>();

        // Each pass crosses the groups built so far with the next orientation's ordinates. For
        // example, X [a,b] and then Y [c] give [[a],[b]] and then [[a,c],[b,c]].
        foreach (var ordinateGroup in immutableOrdinateGroups)
        {
            ordinateGroups = GetOrdinateGroups(ordinateGroup, ordinateGroups);
        }
        
        return GetDdsFactColumnsMapping(factColumns, ordinateGroups
            .Select(x => x.ToImmutableList())
            .ToImmutableList());
    }

    private IEnumerable<IOrdinate> GetSortedOrdinatesForClosedAxes(IEnumerable<IClosedAxis> closedAxes) =>
        closedAxes
            .SelectMany(x => GetSortedOrdinates(x.OrdinateCodes));

    private IEnumerable<IOrdinate> GetSortedOrdinates(IEnumerable<OrdinateCode> ordinatesCodes) => ordinatesCodes
        .Select(x => _ordinateRepository.GetByCode(x))
        .OrderBy(x => x.Order);

    private IEnumerable<IEnumerable<IOrdinate>> GetOrientationCountSortedOrdinates(
        params IEnumerable<IOrdinate>[] ordinates) => ordinates
        .OrderByDescending(x => x.Count());

    private IEnumerable<IEnumerable<IOrdinate>> GetOrdinateGroups(
        IEnumerable<IOrdinate> sortedOrdinates,
        IEnumerable<IEnumerable<IOrdinate>> resultGroups)
    {
        // An orientation with no ordinates leaves the groups unchanged instead of wiping them out.
        if (!sortedOrdinates.Any())
            return resultGroups;

        var groups = sortedOrdinates.SelectMany(ordinate =>
            GetOrdinateGroups(ordinate, resultGroups));

        return groups.Any() ? groups : resultGroups;
    }

    private IEnumerable<IEnumerable<IOrdinate>> GetOrdinateGroups(
        IOrdinate ordinate,
        IEnumerable<IEnumerable<IOrdinate>> resultGroups)
    {
        // An abstract ordinate with children is replaced by its sorted children and never appears
        // in a group itself.
        if (ordinate is not null &&
            ordinate.IsAbstract && ordinate.ChildOrdinateCodes.Any())
            return GetOrdinateGroups(GetSortedOrdinates(ordinate.ChildOrdinateCodes), resultGroups);

        var ordinateArray = new IOrdinate[] { ordinate };
        
        // When no groups exist yet, this starts one group per ordinate; otherwise each existing
        // group is extended.
        var result = resultGroups.Any()
            ? resultGroups.Select(group => group.Concat(ordinateArray))
            : new[] { ordinateArray };

        // A concrete ordinate with children is followed by groups for its children, so the
        // hierarchy is walked parent first, depth first.
        return ordinate.ChildOrdinateCodes.Any()
            ? result.Concat(GetOrdinateGroups(GetSortedOrdinates(ordinate.ChildOrdinateCodes), resultGroups))
            : result;
    }

    private IReadOnlyDictionary<IDdsFactColumn, string> GetDdsFactColumnsMapping(
        IEnumerable<IDdsFactColumn> factColumns,
        ImmutableList<ImmutableList<IOrdinate>> immutableOrdinateGroups)
    {
        var flatOrdinates = immutableOrdinateGroups
            .SelectMany(x => x)
            .ToImmutableHashSet();

        // The key is the sorted database ids of the cell's ordinates that appear in some group.
        // Two fact columns that produce the same key make ToDictionary throw.
        var keyValuePairs = factColumns
            .ToDictionary(x => GetColumnName(
                x.Cell.OrdinateCodes
                    .Select(y => _ordinateRepository.GetByCode(y))
                    .Where(y => flatOrdinates.Contains(y))
                    .Select(y => Convert.ToInt32(y.ExternalCodes["DatabaseID"]))),
            x => x);
        
        var result = new Dictionary<IDdsFactColumn, string>();

        foreach (var ordinateGroup in immutableOrdinateGroups)
        {
            string column = GetColumnName(ordinateGroup.Select(
                y => Convert.ToInt32(y.ExternalCodes["DatabaseID"])));
            
            if (keyValuePairs.ContainsKey(column))
            {
                result.Add(keyValuePairs[column], column);
                // Removing the key means that if several groups produce the same key, only the
                // first one is used.
                keyValuePairs.Remove(column);
            }
        }

        return result;
    }

    private string GetFactTableName(int tableId, string column, int columnsCounter)
    {
        // A column that already exists in some table of this id keeps that table, whatever its
        // position.
        if (_databaseSchema.ContainsKey(tableId) &&
            _databaseSchema[tableId].ContainsKey(column))
            return _databaseSchema[tableId][column];

        // With columnsPerTable 100 and columnsCounter 250, Ceiling(2.5) gives 3, so the name is
        // T__{tableId}__F3.
        return
            $"T__{tableId}__F{Convert.ToInt32(Math.Ceiling(columnsCounter / Convert.ToDouble(_columnsPerTable, CultureInfo.InvariantCulture)))}";
    }

    /// <summary>
    /// Ids are sorted numerically, so 12 and 5 give "5_12" whatever their input order.
    /// </summary>
    private string GetColumnName(IEnumerable<int> ids) => string.Join("_", ids.OrderBy(x => x));
}
