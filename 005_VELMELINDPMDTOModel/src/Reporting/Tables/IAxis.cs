using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>
/// An axis of a table: closed, semi-open or open.
/// </summary>
public interface IAxis : IConcept, IAxisCodeProvider
{
}
