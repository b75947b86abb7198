using System.IO;

namespace VELMELIN.Particles.Licensing.CommonUtilities
{
    /// <summary>
    /// Lets file checks, deletes, opens and moves be replaced in tests instead of touching the real
    /// file system.
    /// </summary>
    public interface IFileWrapper
    {
        /// <summary>
        /// Wrapper to <see cref="File.Exists(string)"/> method
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <returns>True if given file exists.</returns>
        bool Exists(string path);

        /// <summary>
        /// Wrapper <see cref="File.Delete(string)"/> method
        /// </summary>
        void Delete(string path);

        /// <summary>
        /// Wrapper <see cref="File.Open(string, FileMode, System.IO.FileAccess)"/> method
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <param name="fileMode">One of the <see cref="FileMode"/> values.</param>
        /// <param name="fileAccess">One of the enumeration values that determines how the file can be accessed.</param>
        /// <returns>File stream of the file appropriately opened.</returns>
        Stream Open(string path, FileMode fileMode, System.IO.FileAccess fileAccess);

        /// <summary>
        /// Wrapper <see cref="File.Move(string, string)"/> method
        /// </summary>
        /// <param name="sourceFileName">The name of the file to move.</param>
        /// <param name="targetFileName">The new path and name for the file.</param>
        void Move(string sourceFileName, string targetFileName);
    }
}
