/*
 * Module with a string code, listing its root tables and root table groups, plus a schema
 * reference and a JSON schema reference.
 */
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Model.Reporting;

public interface IModule : IConcept<string>
{
	IReadOnlyList<ITable> RootTables { get; }

	IReadOnlyList<ITableGroup> RootTableGroups { get; }

	string SchemaRef { get; }

	string JsonSchemaRef { get; }
}
