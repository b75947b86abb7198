using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// <para>
/// In the <see cref="Reporting"/> realm, a Cell is defined as an element of the matrix created by one or multiple <see cref="Table"/>s. <see cref="Cell"/> constitutes the intersection of all <see cref="Axis"/> dimensions under which the reporting entity has to report a data point (<see cref="Metric"/>).
/// </para>
/// <para>
/// A <see cref="Cell"/> collects a set of <see cref="Ordinate"/>s from multiple <see cref="Axis"/>.
/// </para>
/// </summary>
public interface ICell : IDTOObject, ITableCellCodeProvider, ICellCodeProvider
{
    /// <summary>
    /// Determines if the cell has restriction for entry (shaded).
    /// </summary>
    bool IsShaded { get; }
    
    /// <summary>
    /// The list of <see cref="OrdinateCode"/> that creates this <see cref="Cell"/>.
    /// </summary>
    IEnumerable<OrdinateCode> OrdinateCodes { get; }

    /// <summary>
    /// The metric code assigned to that cell.
    /// </summary>
    MemberCode? MetricCode { get; }

    /// <summary>
    /// Determines if a cell is multi-currency or not.
    /// </summary>
    bool IsMultiCurrency { get; }
}
