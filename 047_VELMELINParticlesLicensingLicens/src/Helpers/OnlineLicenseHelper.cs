/*
 * Fetches a license from a server and, on success, writes the raw response body over the local
 * license file. The client comes from one factory and the request from another, and the file
 * helper does the write. Nothing is verified here; the saved text is checked for its signature and
 * decrypted only when the license is next loaded. So the location given here must be the same path
 * the loader reads, or a refresh is not picked up.
 */
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.LicenseFile.Exceptions;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public sealed class OnlineLicenseHelper : IOnlineLicenseHelper
    {
        #region Properties
        private readonly IRestSharpClientFactory _restSharpClientFactory;

        private readonly IRestSharpLicenseRequestFactory _restSharpLicenseRequestFactory;

        private readonly ILicenseFileHelper _licenseFileHelper;

        /// <summary>
        /// Target path for the downloaded body; it is overwritten on every successful refresh.
        /// </summary>
        private readonly string _licenseFileLocation;

        #endregion

        #region Constructor
        public OnlineLicenseHelper(
            IRestSharpClientFactory restSharpClientFactory,
            IRestSharpLicenseRequestFactory restSharpLicenseRequestFactory,
            ILicenseFileHelper licenseFileHelper,
            string licenseFileLocation)
        {
            _restSharpClientFactory = restSharpClientFactory;
            _restSharpLicenseRequestFactory = restSharpLicenseRequestFactory;
            _licenseFileHelper = licenseFileHelper;
            _licenseFileLocation = licenseFileLocation;
        }

        #endregion

        #region IOnlineLicenseHelper
        public void RefreshLicense(ILicense license)
        {
            var restClient = _restSharpClientFactory.GetRestClient();
            var request = _restSharpLicenseRequestFactory.GetRestRequest(license);
            var response = restClient.Execute(request);

            // IsSuccessful needs both a completed transport and a 2xx status; any other result
            // throws and leaves the existing file untouched.
            if (response.IsSuccessful)
                _licenseFileHelper.SaveFile(response.Content, _licenseFileLocation);
            else
                throw new LicenseRefreshingException(license, response);
        }
        #endregion
    }
}
