/*
 * Signed envelope read from the license file: JSON text and its Base64 signature.
 */
using Newtonsoft.Json;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct ApiResponse : IApiResponse
    {
        /// <summary>
        /// Newtonsoft matches the parameter names to JSON properties, ignoring case, so "json" and
        /// "signature" fill JSON and Signature.
        /// </summary>
        [JsonConstructor]
        public ApiResponse(string json, string signature)
        {
            JSON = json;
            Signature = signature;
        }

        #region IApiResponse
        public string JSON { get; }

        public string Signature { get; }
        #endregion IApiResponse
    }
}
