/*
 * Immutable license holding its key and packages, built from the decrypted license JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct License : ILicense
    {
        /// <summary>
        /// The key is read from the JSON property "Key", not "licenseKey"; Package structs are
        /// boxed as IPackage.
        /// </summary>
        [JsonConstructor]
        public License(List<Package> packages, [JsonProperty(PropertyName = "Key")]string licenseKey)
            : this(packages?.Cast<IPackage>()
                .ToList(), licenseKey)
        {
        }

        public License(IEnumerable<IPackage> packages, string licenseKey)
        {
            // A null package list becomes an empty sequence, so Packages is never null; LicenseKey
            // can still be null.
            Packages = packages
                        ?? Enumerable.Empty<IPackage>();
            LicenseKey = licenseKey;
        }

        #region ILicense
        public IEnumerable<IPackage> Packages { get; }

        public string LicenseKey { get; }
        #endregion ILicense
    }
}
