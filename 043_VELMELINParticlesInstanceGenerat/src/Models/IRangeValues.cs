/*
 * Minimum and maximum bounds are typed as object, so readers must cast them.
 */
namespace VELMELIN.Particles.InstanceGenerator.Models
{
    public interface IRangeValues
    {
        public object MinimumValue { get; }
        public object MaximumValue { get; }
    }
}
