/*
 * Groups the value ranges for decimal, integer, percentage and date facts.
 */
namespace VELMELIN.RTK.DDSInstanceGenerator.Interfaces
{
	public interface IRangesConfiguration
	{
		IRangeValues DecimalRange { get; }
		IRangeValues IntegerRange { get; }
		IRangeValues PercentageRange { get; }
		IRangeValues DateRange { get; }
	}
}
