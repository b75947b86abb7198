/*
 * Identifies a view structure by the owner, code and release of its framework, taxonomy and table,
 * plus the taxonomy version, all held as read-only strings. Equals compares all ten with ordinal
 * string equality. GetHashCode folds the ten string hashes into one int that is cached after the
 * first call.
 */
using System;
using System.Security.Cryptography;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class ViewStructureCode
    {
        /// <summary>
        /// Kept after the first call; every field it depends on is get-only, so it stays in step
        /// with them.
        /// </summary>
        private int? hashCode;

        public ViewStructureCode(string frameworkOwner, string frameworkCode, string frameworkRelease, string taxonomyOwner, string taxonomyCode, string taxonomyVersion, string taxonomyRelease, string tableOwner, string tableCode, string release)
        {
            FrameworkOwner = frameworkOwner;
            FrameworkCode = frameworkCode;
            FrameworkRelease = frameworkRelease;
            TaxonomyOwner = taxonomyOwner;
            TaxonomyCode = taxonomyCode;
            TaxonomyVersion = taxonomyVersion;
            TaxonomyRelease = taxonomyRelease;
            TableOwner = tableOwner;
            TableCode = tableCode;
            // The release argument is stored as TableRelease.
            TableRelease = release;
        }

        public string FrameworkOwner
        {
            get;
        }
        public string FrameworkCode
        {
            get;
        }
        public string FrameworkRelease
        {
            get;
        }
        public string TaxonomyOwner
        {
            get;
        }
        public string TaxonomyCode
        {
            get;
        }
        public string TaxonomyVersion
        {
            get;
        }
        public string TaxonomyRelease
        {
            get;
        }
        public string TableOwner
        {
            get;
        }
        public string TableCode
        {
            get;
        }
        public string TableRelease
        {
            get;
        }

        /// <summary>
        /// An object of another type, or null, yields false, and the catch returns false if a
        /// comparison throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj is ViewStructureCode)
                {
                    var other = (ViewStructureCode)obj;
                    return FrameworkOwner == other.FrameworkOwner && FrameworkCode == other.FrameworkCode && FrameworkRelease == other.FrameworkRelease
                        && TaxonomyOwner == other.TaxonomyOwner && TaxonomyCode == other.TaxonomyCode && TaxonomyVersion == other.TaxonomyVersion
                        && TaxonomyRelease == other.TaxonomyRelease && TableOwner == other.TableOwner && TableCode == other.TableCode
                        && TableRelease == other.TableRelease;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Every field must be non-null, since GetHashCode is called on each one. Starting from
        /// FrameworkOwner's hash, each further field hash x updates the running value h as (h ^ x)
        /// * x, in a fixed order. For example, h = 3 and x = 5 give (3 ^ 5) * 5 = 6 * 5 = 30. The
        /// arithmetic runs on int? and wraps on overflow in an unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode.HasValue) return hashCode.Value;
            hashCode = FrameworkOwner.GetHashCode();
            var frameworkCodeHash = FrameworkCode.GetHashCode();
            var taxonomyOwnerHash = TaxonomyOwner.GetHashCode();
            var taxonomyCodeHash = TaxonomyCode.GetHashCode();
            var tableOwnerHash = TableOwner.GetHashCode();
            var tableCodeHash = TableCode.GetHashCode();
            var taxonomyVersionHash = TaxonomyVersion.GetHashCode();
            var tableReleaseHash = TableRelease.GetHashCode();
            var frameworkReleaseHash = FrameworkRelease.GetHashCode();
            var taxonomyReleaseHash = TaxonomyRelease.GetHashCode();

            hashCode = (hashCode ^ frameworkCodeHash) * frameworkCodeHash;
            hashCode = (hashCode ^ taxonomyOwnerHash) * taxonomyOwnerHash;
            hashCode = (hashCode ^ taxonomyCodeHash) * taxonomyCodeHash;
            hashCode = (hashCode ^ tableOwnerHash) * tableOwnerHash;
            hashCode = (hashCode ^ tableCodeHash) * tableCodeHash;
            hashCode = (hashCode ^ taxonomyVersionHash) * taxonomyVersionHash;
            hashCode = (hashCode ^ tableReleaseHash) * tableReleaseHash;
            hashCode = (hashCode ^ frameworkReleaseHash) * frameworkReleaseHash;
            hashCode = (hashCode ^ taxonomyReleaseHash) * taxonomyReleaseHash;
            return (int)hashCode;
        }
    }
}
