/*
 * Identifies one in-memory DDS table by report instance ID, table code, taxonomy code and taxonomy
 * version, with a hash code mixed from all four and cached after the first call.
 */
namespace VELMELIN.RTK.DDS.Repository.Implementation.InMemory
{
    public class DDSCode : IDDSRepositoryCode
    {
        private int? _hashCode;
        public DDSCode(int instanceID, string tableCode, string taxonomyCode, string taxonomyVersion)
        {
            InstanceID = instanceID;
            TableCode = tableCode;
            TaxonomyCode = taxonomyCode;
            TaxonomyVersion = taxonomyVersion;
            _hashCode = null;
        }
        public int InstanceID { get; private set; }
        public string TableCode { get; private set; }
        public string TaxonomyCode { get; private set; }
        public string TaxonomyVersion { get; private set; }

        public override int GetHashCode()
        {
            // The properties are only set in the constructor, so the first computed hash stays
            // valid for the object's whole life.
            if (_hashCode.HasValue)
                return _hashCode.Value;
            var res = InstanceID.GetHashCode();
            // Each string step XORs in the field's hash and then multiplies by that same hash; a
            // null TableCode, TaxonomyCode or TaxonomyVersion makes this throw.
            res = (res ^ TableCode.GetHashCode()) * TableCode.GetHashCode();
            res = (res ^ TaxonomyCode.GetHashCode()) * TaxonomyCode.GetHashCode();
            res = (res ^ TaxonomyVersion.GetHashCode()) * TaxonomyVersion.GetHashCode();
            _hashCode = res;
            return _hashCode.Value;
        }
    }
}
