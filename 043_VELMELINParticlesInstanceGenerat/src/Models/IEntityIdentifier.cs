/*
 * Read-only pair of strings giving an entity's identifier and its scheme.
 */
namespace VELMELIN.Particles.InstanceGenerator.Models
{
    public interface IEntityIdentifier
    {
        public string Identifier { get; }
        public string Scheme { get; }
    }
}
