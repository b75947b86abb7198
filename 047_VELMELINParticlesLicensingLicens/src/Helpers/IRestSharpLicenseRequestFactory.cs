/*
 * Contract for building the REST request that asks the server for a license.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public interface IRestSharpLicenseRequestFactory
    {
        IRestRequest GetRestRequest(ILicense license);
    }
}
