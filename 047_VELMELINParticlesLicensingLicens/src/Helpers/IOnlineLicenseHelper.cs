/*
 * Contract for fetching a fresh license from a server.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public interface IOnlineLicenseHelper
    {
        void RefreshLicense(ILicense license);
    }
}
