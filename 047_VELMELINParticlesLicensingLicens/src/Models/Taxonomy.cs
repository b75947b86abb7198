/*
 * Named taxonomy holding its application builds; deserialized from concrete structs and exposed
 * through interfaces.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct Taxonomy : ITaxonomy
    {
        /// <summary>
        /// Each ApplicationBuild struct is boxed as IApplicationBuild, and ToList copies the items
        /// into a new list.
        /// </summary>
        [JsonConstructor]
        public Taxonomy(string name, List<ApplicationBuild> applicationBuilds)
            : this(name, applicationBuilds?.Cast<IApplicationBuild>()
                .ToList())
        {
        }

        public Taxonomy(string name, IEnumerable<IApplicationBuild> applicationBuilds)
        {
            Name = name;
            // A null list becomes an empty sequence, so ApplicationBuilds is never null.
            ApplicationBuilds = applicationBuilds
                                ?? Enumerable.Empty<IApplicationBuild>();
        }

        #region ITaxonomy
        public string Name { get; }

        public IEnumerable<IApplicationBuild> ApplicationBuilds { get; }
        #endregion ITaxonomy
    }
}
