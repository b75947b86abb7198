/*
 * Contract for a license: its key and the packages it grants.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface ILicense
    {
        string LicenseKey { get; }

        IEnumerable<IPackage> Packages { get; }
    }
}
