/*
 * Envelope contract: JSON text plus a signature over it.
 */
namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface IApiResponse
    {
        string JSON { get; }

        string Signature { get; }
    }
}
