/*
 * Groups one read-only RangeValue each for decimal, integer, percentage and date values.
 */
namespace VELMELIN.Particles.InstanceGenerator.Models
{
    public interface IRangesConfiguration
    {
        public RangeValue DecimalRange { get; }
        public RangeValue IntegerRange { get; }
        public RangeValue PercentageRange { get; }
        public RangeValue DateRange { get; }
    }
}
