using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// Provides a concept that represents a table group of <see cref="Table"/>.
/// </summary>
public interface ITableGroup : IConcept, ITableGroupCodeProvider
{
    /// <summary>
    /// Codes of the child <see cref="Table"/>s.
    /// </summary>
    IEnumerable<TableCode> RootTableCodes { get; }

    /// <summary>
    /// Codes of the child <see cref="TableGroup"/>s.
    /// </summary>
    IEnumerable<TableGroupCode> RootTableGroupCodes { get; }
}
