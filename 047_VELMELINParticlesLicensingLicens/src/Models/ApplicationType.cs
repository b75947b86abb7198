/*
 * Application kinds, numbered 1 to 6 explicitly; the default value 0 has no name.
 */
namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public enum ApplicationType : int
    {
        Desktop = 1,
        CommandLine = 2,
        WebApi = 3,
        Particles = 4,
        RTP = 5,
        Production = 6
    }
}
