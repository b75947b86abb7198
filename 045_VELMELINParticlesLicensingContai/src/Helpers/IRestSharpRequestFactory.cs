/*
 * Contract for building a GET request that writes its response body into a caller-supplied stream.
 */
using System.IO;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public interface IRestSharpRequestFactory
    {
        IRestRequest GetRestRequest(string resource, Stream targetStream, ILicense license, IDatabase database);
    }
}
