/*
 * Identifies a repository by an instance ID, a table code, and a taxonomy code and version.
 */
namespace VELMELIN.RTK.DDS.Repository
{
    public interface IDDSRepositoryCode
    {
        int InstanceID { get; }

        string TableCode { get; }

        string TaxonomyCode { get; }

        string TaxonomyVersion { get; }
    }
}
