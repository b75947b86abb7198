/*
 * Exception thrown when the online license request does not succeed; it keeps the license that was
 * sent and the full REST response so callers can inspect the status.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using RestSharp;
using System;

namespace VELMELIN.Particles.Licensing.LicenseFile.Exceptions
{
    public sealed class LicenseRefreshingException : Exception
    {
        public LicenseRefreshingException(ILicense license, IRestResponse restResponse)
            : base("Unable to refresh license file.")
        {
            License = license;
            RestResponse = restResponse;
        }

        public ILicense License { get; }
        public IRestResponse RestResponse { get; }
    }
}
