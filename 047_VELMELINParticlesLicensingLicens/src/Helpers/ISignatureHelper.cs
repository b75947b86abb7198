/*
 * Contract for checking that a response envelope's signature matches its JSON.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public interface ISignatureHelper
    {
        bool VerifySignature(IApiResponse apiResponse);
    }
}
