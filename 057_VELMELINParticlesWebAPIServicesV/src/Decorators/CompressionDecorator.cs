/*
 * Writes the file at a cache path into a zip archive beside it, whose name is the cache path plus
 * ".zip", and passes the validation results through unchanged. The archive is created only when it
 * doesn't already exist. A failure deletes any partial archive before the exception is rethrown.
 */
using System.Collections.Generic;
using System.IO;
using VELMELIN.Particles.WebAPI.Services.Models;
using SharpCompress.Common;
using SharpCompress.Writers.Zip;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService.Decorators
{
    public class CompressionDecorator : IValidationResultDecorator
    {
        public string CompressedFilePath { get; private set; }

        public IEnumerable<IValidationResult> DecorateResult(IEnumerable<IValidationResult> result, string cachePath)
        {
            // Set before the try block, so the property holds the archive path even when
            // compression is skipped or fails.
            CompressedFilePath = cachePath + ".zip";
            try
            {
                if (!File.Exists(CompressedFilePath))
                {
                    using (var input = File.OpenRead(cachePath))
                    using (var output = File.OpenWrite(CompressedFilePath))
                    using (var cacheWriter = new ZipWriter(output, new ZipWriterOptions(CompressionType.Deflate) {UseZip64 = true}))
                    {
                        // The entry is named after the cache file alone, without its directory.
                        cacheWriter.Write(Path.GetFileName(cachePath), input, new ZipWriterEntryOptions());
                    }
                }

                return result;
            }
            catch (System.Exception)
            {
                if (File.Exists(CompressedFilePath))
                {
                    File.Delete(CompressedFilePath);
                }

                throw;
            }
        }
    }
}
