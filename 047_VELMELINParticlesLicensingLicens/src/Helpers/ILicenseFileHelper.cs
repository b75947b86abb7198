/*
 * Contract for reading and writing license file text by path.
 */
namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public interface ILicenseFileHelper
    {
        string LoadFile(string filePath);

        void SaveFile(string content, string filePath);
    }
}
