/*
 * Contract for unpacking an archive stream into an output directory.
 */
using System.IO;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public interface ISevenZipHelper
    {
        void Extract(Stream source, string outputDirectory);
    }
}
