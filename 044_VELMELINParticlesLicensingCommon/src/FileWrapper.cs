/*
 * Implements IFileWrapper over the static File methods, so code that takes the interface can be
 * given a substitute instead of the disk.
 */
using System.IO;

namespace VELMELIN.Particles.Licensing.CommonUtilities
{
    /// <summary>
    /// Passes every call straight to <see cref="File"/>.
    /// </summary>
    public sealed class FileWrapper : IFileWrapper
    {
        public bool Exists(string path) => File.Exists(path);

        public void Delete(string path) => File.Delete(path);

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public Stream Open(string path, FileMode fileMode, FileAccess fileAccess) => File.Open(path, fileMode, fileAccess);

        public void Move(string sourceFileName, string targetFileName) => File.Move(sourceFileName, targetFileName);
    }
}
