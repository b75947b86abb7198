/*
 * Raised when a license file's content fails its RSA signature check.
 */
using System;

namespace VELMELIN.Particles.Licensing.LicenseFile.Exceptions
{
    public class SignatureNotValidException : ArgumentException
    {
        public SignatureNotValidException() : base("License file is not matching provided signature.") { }
    }
}
