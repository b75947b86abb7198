/*
 * Selects which of the three container endpoints a download requests.
 */
namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public enum DatabaseType
    {
        DataContainer,
        MappingContainer,
        ValidationContainer
    }
}
