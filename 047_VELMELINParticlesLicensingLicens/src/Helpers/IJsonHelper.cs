/*
 * Contract for deserializing a signed response envelope and a license from JSON text.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public interface IJsonHelper
    {
        IApiResponse GetApiResponse(string apiResponseJson);

        ILicense GetLicense(string licenseJson);
    }
}
