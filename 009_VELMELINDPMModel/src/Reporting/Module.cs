using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Model.Reporting;

/// <summary>
/// Corresponds to a module.
/// </summary>
public sealed class Module(
    IReadOnlyList<ITable> rootTables,
    IReadOnlyList<ITableGroup> rootTableGroups,
    string? schemaRef,
    string? jsonSchemaRef,
    IConcept<string> concept) : Concept<string>(concept), IModule
{
    /// <inheritdoc />
    public IReadOnlyList<ITable> RootTables { get; } = rootTables;

    /// <inheritdoc />
    public IReadOnlyList<ITableGroup> RootTableGroups { get; } = rootTableGroups;

    /// <inheritdoc />
    public string? SchemaRef { get; } = schemaRef;

    /// <inheritdoc />
    public string? JsonSchemaRef { get; } = jsonSchemaRef;
}
