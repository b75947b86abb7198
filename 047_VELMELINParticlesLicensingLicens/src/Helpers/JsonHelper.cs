/*
 * Deserializes JSON with Newtonsoft into the concrete structs, returned boxed as their interfaces;
 * the structs' JsonConstructor attributes decide how fields map.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using Newtonsoft.Json;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public sealed class JsonHelper : IJsonHelper
    {
        public IApiResponse GetApiResponse(string apiResponseJson) => JsonConvert.DeserializeObject<ApiResponse>(apiResponseJson);

        public ILicense GetLicense(string licenseJson) => JsonConvert.DeserializeObject<License>(licenseJson);
    }
}
