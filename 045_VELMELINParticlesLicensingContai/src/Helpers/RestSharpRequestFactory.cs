/*
 * Builds the GET request for one container. The license key is sent both as a "LicenseKey" header
 * and as a "licenseKey" query parameter. The database ID fills the "{id}" segment of the resource.
 */
using System.IO;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public sealed class RestSharpRequestFactory : IRestSharpRequestFactory
    {
        public IRestRequest GetRestRequest(string resource, Stream targetStream, ILicense license, IDatabase database)
        {
            return new RestRequest
            {
                Method = Method.GET,
                Resource = resource,
                ResponseWriter = responseStream =>
                {
                    // The response stream is disposed after copying. The target stream is not, and
                    // stays owned by the caller, who may still need to read it.
                    using (responseStream)
                    {
                        responseStream.CopyTo(targetStream);
                    }
                }
            }.AddHeader("LicenseKey", license.LicenseKey)
                .AddParameter("licenseKey", license.LicenseKey, ParameterType.QueryString)
                .AddParameter("id", database.ID, ParameterType.UrlSegment);
        }
    }
}
