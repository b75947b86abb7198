/*
 * Axis that lists its ordinates directly as a sequence.
 */
namespace VELMELIN.DPM.Model.Reporting.Tables;

public interface IClosedAxis : IAxis
{
	IEnumerable<IOrdinate> Ordinates { get; }
}
