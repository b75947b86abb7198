/*
 * Immutable build entry for one application type and version, holding its database collections.
 * Deserialization reads concrete structs and exposes them through interfaces.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct ApplicationBuild : IApplicationBuild
    {
        /// <summary>
        /// Newtonsoft cannot create interface instances, so this overload takes concrete structs
        /// and converts them, boxing each one, before passing them on.
        /// </summary>
        [JsonConstructor]
        public ApplicationBuild(ApplicationType applicationType, string version, List<DatabaseCollection> databaseCollections)
            : this(applicationType, version, databaseCollections?.Cast<IDatabaseCollection>().ToList())
        {
        }

        public ApplicationBuild(ApplicationType applicationType, string version, IEnumerable<IDatabaseCollection> databaseCollections)
        {
            ApplicationType = applicationType;
            Version = version;
            // A missing list becomes an empty sequence, so readers can enumerate without a null
            // check.
            DatabaseCollections = databaseCollections
                                  ?? Enumerable.Empty<IDatabaseCollection>();
        }

        #region IApplicationBuild
        public ApplicationType ApplicationType { get; }

        public string Version { get; }

        public IEnumerable<IDatabaseCollection> DatabaseCollections { get; }
        #endregion IApplicationBuild
    }
}
