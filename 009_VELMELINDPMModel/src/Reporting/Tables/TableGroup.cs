using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to a tableGroup.
/// </summary>
public sealed class TableGroup(
    IReadOnlyList<ITable> rootTables,
    IReadOnlyList<ITableGroup> rootTableGroups,
    IConcept<string> concept)
    : Concept<string>(concept), ITableGroup
{
    /// <inheritdoc />
    public IReadOnlyList<ITable> RootTables { get; } = rootTables;

    /// <inheritdoc />
    public IReadOnlyList<ITableGroup> RootTableGroups { get; } = rootTableGroups;
}
