/*
 * Builds the licence utility through its Autofac integration and checks how it refuses. An online
 * refresh rejected with 403 keeps the existing file, and a signature mismatch is reported before
 * any decryption. A missing file gives UnableToResolveLicense with nothing wrapped. Right names in
 * licence JSON map to Right values, and unknown names are left out.
 */
using System.Net;
using System.Security.Cryptography;
using Autofac;
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.Particles.Licensing.LicenseFile.Autofac;
using VELMELIN.Particles.Licensing.LicenseFile.Exceptions;
using VELMELIN.Particles.Licensing.LicenseFile.Helpers;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.Stubs.LicensingServer;
using Xunit;

namespace VELMELIN.Tests.Licensing
{
    /// <summary>
    /// The licence utility as 123's LicenseHelper builds it, pointed at the refusing server stand-in.
    /// 047's AES key is a placeholder, so its EncryptionHelper cannot be built here; these tests put
    /// one in its place that refuses to decrypt, so no licence is ever read.
    /// </summary>
    public sealed class LicenseUtilityTests : IDisposable
    {
        private readonly RefusingLicensingServer _server = new RefusingLicensingServer();
        /// <summary>
        /// A fresh file path for each test-class instance, deleted in Dispose.
        /// </summary>
        private readonly string _licenseFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".license");

        private sealed class NoKeyEncryptionHelper : IEncryptionHelper
        {
            /// <summary>
            /// Both methods throw, so any path that reaches encryption or decryption surfaces a
            /// CryptographicException instead of the exception a test expects.
            /// </summary>
            public string Encrypt(string valueToEncrypt) => throw new CryptographicException("No key here.");

            public string Decrypt(string base64valueToDecrypt) => throw new CryptographicException("No key here.");
        }

        private ILicenseUtility CreateLicenseUtility()
        {
            var builder = new ContainerBuilder();
#pragma warning disable CS0618 // Type or member is obsolete
            // This overload is marked obsolete, hence the suppressed warning.
            builder.AddLicenseFileUtilityIntegration(_licenseFilePath, _server.BaseUrl, "YOUR_API_KEY", "1.0.0.0", ApplicationType.Particles.ToString());
#pragma warning restore CS0618
            // Registered after the integration, so under Autofac's rule that the last registration
            // wins, this helper replaces any IEncryptionHelper the integration registered.
            builder.RegisterType<NoKeyEncryptionHelper>().As<IEncryptionHelper>();
            return builder.Build().Resolve<ILicenseUtility>();
        }

        [Fact]
        public void RefreshLicenseOnline_ServerRefuses_ReportsRefusalAndKeepsFile()
        {
            // Existing content that the refused refresh must leave untouched.
            File.WriteAllText(_licenseFilePath, "kept");

            var exception = Assert.Throws<LicenseRefreshingException>(() => CreateLicenseUtility().RefreshLicenseOnline(new License(Enumerable.Empty<IPackage>(), "KEY-1")));

            Assert.Equal(HttpStatusCode.Forbidden, exception.RestResponse.StatusCode);
            // The refresh request carries the licence key in its path, and it is the only request
            // made.
            Assert.Equal(new[] { "/v0/HXF/MblfezzQhb/BXU-1" }, _server.Requests);
            Assert.Equal("kept", File.ReadAllText(_licenseFilePath));
        }

        [Fact]
        public void GetLicense_SignatureDoesNotMatch_RefusedBeforeDecrypting()
        {
            // The signature is expected to be checked first: if decryption ran first,
            // NoKeyEncryptionHelper's CryptographicException would surface instead of
            // SignatureNotValidException.
            File.WriteAllText(_licenseFilePath, "{\"JSON\":\"bGljZW5jZQ==\",\"Signature\":\"" + Convert.ToBase64String(new byte[256]) + "\"}");
            var licenseUtility = CreateLicenseUtility();

            Assert.Throws<SignatureNotValidException>(() => licenseUtility.GetLicense());
        }

        [Fact]
        public void GetLicense_FileMissing_UnableToResolveWithoutInnerException()
        {
            // 123 tells "missing" (no inner exception) from "corrupted" by this.
            var exception = Assert.Throws<UnableToResolveLicense>(() => CreateLicenseUtility().GetLicense());

            Assert.Null(exception.InnerException);
        }

        [Fact]
        public void Package_RightNames_JoinedAndUnknownDropped()
        {
            // Rights are matched by name: "ImportReport" maps to Right.ReportImport and
            // "ExportToPDF" to Right.ExportToPDF, while "NoSuchRight" matches nothing and is
            // dropped, leaving 2.
            var license = new JsonHelper().GetLicense("{\"Key\":\"K\",\"Packages\":[{\"GUID\":\"G\",\"Rights\":[{\"Name\":\"ImportReport\"},{\"Name\":\"ExportToPDF\"},{\"Name\":\"NoSuchRight\"}]}]}");
            var rights = license.Packages.Single().Rights;

            Assert.Contains(Right.ReportImport, rights);
            Assert.Contains(Right.ExportToPDF, rights);
            Assert.DoesNotContain(Right.ExportXbrl, rights);
            Assert.Equal(2, rights.Count());
        }

        public void Dispose()
        {
            _server.Dispose();
            File.Delete(_licenseFilePath);
        }
    }
}
