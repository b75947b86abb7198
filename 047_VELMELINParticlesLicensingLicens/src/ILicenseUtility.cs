using VELMELIN.Particles.Licensing.LicenseFile.Models;
using System.Threading.Tasks;

namespace VELMELIN.Particles.Licensing.LicenseFile
{
#pragma warning disable CA1720 // Identifiers should not contain type names
    /// <summary>
    /// Entry point for loading the local licence and refreshing it from the server.
    /// </summary>
    public interface ILicenseUtility
#pragma warning restore CA1720 // Identifiers should not contain type names
    {
        ILicense GetLicense();

        Task<ILicense> GetLicenseAsync();

        void RefreshLicenseOnline(ILicense license);

        Task RefreshLicenseOnlineAsync(ILicense license);
    }

}
