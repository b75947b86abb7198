using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Reporting;

/// <summary>
/// A concept that represents a module of <see cref="Taxonomy"/>.
/// </summary>
public interface IModule : IConcept, IModuleCodeProvider
{
    /// <summary>
    /// Codes of all <see cref="Table"/> children enumerated.
    /// </summary>
    IEnumerable<TableCode> RootTableCodes { get; }

    /// <summary>
    /// Codes of all <see cref="TableGroup"/> children enumerated.
    /// </summary>
    IEnumerable<TableGroupCode> RootTableGroupCodes { get; }

    /// <summary>
    /// The internet location of the module YAML file for table details.
    /// </summary>
    string SchemaRef { get; }
    
    /// <summary>
    /// The internet location of the module JSON file for DPM metadata only.
    /// </summary>
    string? JsonSchemaRef { get; }
}
