/*
 * Contract for a framework's name and taxonomies.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface IFramework
    {
        string Name { get; }

        IEnumerable<ITaxonomy> Taxonomies { get; }
    }
}
