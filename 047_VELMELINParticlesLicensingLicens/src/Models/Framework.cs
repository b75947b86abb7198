/*
 * Named framework holding its taxonomies; deserialized from concrete structs and exposed through
 * interfaces.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct Framework : IFramework
    {
        /// <summary>
        /// Each Taxonomy struct is boxed as ITaxonomy; a null list passes through as null and is
        /// replaced below.
        /// </summary>
        [JsonConstructor]
        public Framework(string name, List<Taxonomy> taxonomies)
            : this(name, taxonomies?.Cast<ITaxonomy>()
                .ToList())
        {
        }

        public Framework(string name, IEnumerable<ITaxonomy> taxonomies)
        {
            Name = name;
            // A missing list becomes an empty sequence, never null.
            Taxonomies = taxonomies
                         ?? Enumerable.Empty<ITaxonomy>();
        }

        #region IFramework
        public string Name { get; }

        public IEnumerable<ITaxonomy> Taxonomies { get; }
        #endregion IFramework
    }
}
