/*
 * Opens whatever archive format SharpCompress detects in the stream and writes each entry into the
 * output directory. The stream must be positioned at the archive's start.
 */
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Readers;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public sealed class SevenZipHelper : ISevenZipHelper
    {
        public void Extract(Stream source, string outputDirectory)
        {
            using (var archive = ArchiveFactory.Open(source))
            {
                using (var reader = archive.ExtractAllEntries())
                {
                    // Entries are written one by one until the reader has none left.
                    while (reader.MoveToNextEntry())
                        reader.WriteEntryToDirectory(outputDirectory);
                }
            }
        }
    }
}
