/*
 * Builds a GET request that sends the license key twice: as a header and as a segment of the URL
 * path.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public sealed class RestSharpLicenseRequestFactory : IRestSharpLicenseRequestFactory
    {
        public IRestRequest GetRestRequest(ILicense license)
        {
            var request = new RestRequest();
            // The header name comes from nameof, so it is the literal text "LicenseKey".
            request.AddHeader(nameof(ILicense.LicenseKey), license.LicenseKey);
            request.AddParameter("licenseKey", license.LicenseKey, ParameterType.UrlSegment);
            request.Method = Method.GET;
            // The {licenseKey} placeholder is filled from the UrlSegment parameter, so key "ABC"
            // gives "/v1/WOU/HsymxwyLux/YAP", resolved against the client's base address.
            request.Resource = "/v1/RTK/LicenseKey/{licenseKey}";
            return request;
        }
    }
}
