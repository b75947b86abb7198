/*
 * Loads a license from a local file in three stages: the file is parsed as an envelope holding
 * JSON text and a signature, the signature is checked over that text, and only then is the text
 * decrypted and parsed as the license. The result is stored in the License property, which each
 * call replaces, so the last load is shared with any reader of the property. Online refresh is
 * handed to the online helper, which rewrites the file; calling GetLicense afterwards picks up the
 * new content. The async methods run the blocking ones on the thread pool.
 */
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.LicenseFile.Exceptions;
using VELMELIN.Particles.Licensing.LicenseFile.Helpers;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using System;
using System.Threading.Tasks;

namespace VELMELIN.Particles.Licensing.LicenseFile
{
    public sealed class LicenseUtility : ILicenseUtility
    {
        #region Properties

        private readonly ILicenseFileHelper _licenseFileHelper;

        private readonly IJsonHelper _jsonHelper;

        private readonly ISignatureHelper _signatureHelper;

        private readonly IEncryptionHelper _encryptionHelper;

        private readonly string _licenseFilePath;

        private readonly IOnlineLicenseHelper _onlineLicenseHelper;

        private readonly IFileWrapper _fileWrapper;

        #endregion

        #region Constructor

        public LicenseUtility(
            ILicenseFileHelper licenseFileHelper,
            IJsonHelper jsonHelper,
            ISignatureHelper signatureHelper,
            IEncryptionHelper encryptionHelper,
            string licenseFilePath,
            IOnlineLicenseHelper onlineLicenseHelper,
            IFileWrapper fileWrapper)
        {
            _licenseFileHelper = licenseFileHelper;
            _jsonHelper = jsonHelper;
            _signatureHelper = signatureHelper;
            _encryptionHelper = encryptionHelper;
            _licenseFilePath = licenseFilePath;
            _onlineLicenseHelper = onlineLicenseHelper;
            _fileWrapper = fileWrapper;
        }

        #endregion

        #region ILicenseUtility
        /// <summary>
        /// Set by GetLicense: the loaded license on success and null after any failure while
        /// reading.
        /// </summary>
        public ILicense License { get; set; }

        public ILicense GetLicense()
        {
            try
            {
                // When the file is absent nothing in the try block runs, so License keeps whatever
                // an earlier call stored; it is returned if non-null, and otherwise
                // UnableToResolveLicense is thrown with no inner exception.
                if (_fileWrapper.Exists(_licenseFilePath))
                {
                    var jsonFileContent = _licenseFileHelper.LoadFile(_licenseFilePath);

                    var apiResponse = _jsonHelper.GetApiResponse(jsonFileContent);

                    // Verification runs on the envelope's JSON before decryption, so the signature
                    // covers the encrypted Base64 text, not the decrypted license.
                    if (_signatureHelper.VerifySignature(apiResponse))
                    {
                        // The envelope's JSON field holds Base64 ciphertext; decrypting it yields
                        // the license JSON, which is then deserialized.
                        var license = _jsonHelper.GetLicense(_encryptionHelper.Decrypt(apiResponse.JSON));

                        License = license;
                    }
                    else throw new SignatureNotValidException();
                }
            }
            catch (SignatureNotValidException)
            {
                // A signature mismatch clears License and is rethrown unchanged so callers can
                // tell it apart from other failures.
                License = null;
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a missing file race, malformed JSON, bad Base64 or a
                // decryption error, clears License and is wrapped with the path.
                License = null;
                throw new UnableToResolveLicense(_licenseFilePath, e);
            }

            if (License != null)
                return License;

            else throw new UnableToResolveLicense(_licenseFilePath);
        }

        /// <summary>
        /// Runs the blocking load on a thread-pool thread; exceptions surface when the task is
        /// awaited.
        /// </summary>
        public Task<ILicense> GetLicenseAsync() => Task.Run(() => GetLicense());

        public void RefreshLicenseOnline(ILicense license) => _onlineLicenseHelper.RefreshLicense(license);

        public Task RefreshLicenseOnlineAsync(ILicense license) => Task.Run(() => RefreshLicenseOnline(license));

        #endregion ILicenseUtility
    }

}
