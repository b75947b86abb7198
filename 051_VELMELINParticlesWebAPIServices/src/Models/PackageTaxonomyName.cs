/*
 * Pairs a package GUID with a taxonomy name; ILicensingService.GetDownloadedTaxonomies returns
 * these for a schema ref.
 */
namespace VELMELIN.Particles.WebAPI.Services.Models
{
    public sealed class PackageTaxonomyName
    {
        public PackageTaxonomyName(string packageGUID, string taxonomyName)
        {
            PackageGUID = packageGUID;
            TaxonomyName = taxonomyName;
        }

        public string PackageGUID { get; }

        public string TaxonomyName { get; }
    }
}
