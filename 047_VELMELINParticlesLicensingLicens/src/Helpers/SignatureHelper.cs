/*
 * Checks that an envelope's Signature is a valid RSA signature over its JSON text, using a public
 * key in XML form and a named hash algorithm. Both have defaults but can be replaced through the
 * constructor. A fresh RSA provider is created, loaded and disposed on each call, so the helper
 * holds no crypto state between calls.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using System;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public sealed class SignatureHelper : ISignatureHelper
    {
        #region Properties
        private const string HASH_ALGORITHM = "SHA512";

        private const string PUBLIC_RSA_KEY = "<RSAKeyValue><Modulus>lsduS8YSx3ZUPfkDxScjjYaaJvWeuRBiRByiyFArVcg4tne2Yle9uNZO9/VWfyR13HEwXx2emXyfSHWVKX2iNFR6hx7tXAzDiSAffr/BcCjeWFISg3rQCnBm0JwgMOQlGiOEgu28EdDsykvwUAQojJwtolVX1iQANEhLscHgDi2esqPB675cliUMZRlHXovw94mQD4fo9nj9DHrPzQU7nZYbAc2I7RMGREWbbXGS/v4k84EPUe3vCuMxPtSZ8MW8IlJMKOYFvdTNv/dbiGNRWmGGv+aXKkaHd7GXBjrqW5/aJaA2UGnGvKHH56PPd2TeIJc22MpDBCVA4Tsznbm2LQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Passed through CryptoConfig.MapNameToOID, so it must be a name that maps to a hash OID,
        /// such as "SHA512".
        /// </summary>
        private readonly string _hashAlgorithm;

        private readonly string _publicRSAKey;
        #endregion

        #region Constructor
        public SignatureHelper(string hashAlgorithm = HASH_ALGORITHM, string publicRSAKey = PUBLIC_RSA_KEY)
        {
            _hashAlgorithm = hashAlgorithm;
            _publicRSAKey = publicRSAKey;
        }

        #endregion

        #region ISignatureHelper
        public bool VerifySignature(IApiResponse apiResponse)
        {
            using (var r = new RSACryptoServiceProvider())
            {
                // Keeps the imported public key out of the persistent key container.
                r.PersistKeyInCsp = false;
                r.FromXmlString(_publicRSAKey);

                // The signature covers the UTF-8 bytes of the JSON string exactly as stored; any
                // change in that text, including whitespace, makes verification return false.
                var plainTextBytes = Encoding.UTF8.GetBytes(apiResponse.JSON);
                // Signature must be Base64; otherwise this throws FormatException rather than
                // returning false.
                var signatureBytes = Convert.FromBase64String(apiResponse.Signature);
                bool result = r.VerifyData(plainTextBytes, CryptoConfig.MapNameToOID(_hashAlgorithm), signatureBytes);

                return result;
            }
        }
        #endregion
    }
}
