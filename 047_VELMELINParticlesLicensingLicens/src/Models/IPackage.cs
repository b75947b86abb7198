/*
 * Contract for one licensed package: an optional validity window, trial flag, framework and
 * rights.
 */
using System;
using System.Collections.Generic;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface IPackage
    {
        DateTime? From { get; }

        DateTime? To { get; }

        string GUID { get; }

        bool IsTrial { get; }

        IFramework Framework { get; }

        IEnumerable<Right> Rights { get; }
    }
}
