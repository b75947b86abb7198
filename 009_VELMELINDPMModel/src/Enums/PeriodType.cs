/*
 * Stock or flow period type; the mixed-case names alias the upper-case ones.
 */
namespace VELMELIN.DPM.Model.Enums;

public enum PeriodType
{
	STOCK,
	FLOW,
	Stock = STOCK,
	Flow = FLOW,
}
