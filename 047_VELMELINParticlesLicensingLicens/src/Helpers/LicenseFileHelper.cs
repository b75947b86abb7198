/*
 * Reads and writes whole text files, serializing all such calls through one lock. Because the lock
 * is static, it is shared by every instance in the process, so a save and a load never overlap
 * inside one process.
 */
using System.IO;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public sealed class LicenseFileHelper : ILicenseFileHelper
    {
        #region Properties
        /// <summary>
        /// Shared by all instances, so two helpers pointed at one path still take turns.
        /// </summary>
        private static readonly object _lock = new object();
        #endregion

        #region ILicenseFileHelper
        public string LoadFile(string filePath)
        {
            lock (_lock)
            {
                return File.ReadAllText(filePath);
            }
        }

        public void SaveFile(string content, string filePath)
        {
            lock (_lock)
            {
                File.WriteAllText(filePath, content);
            }
        }

        #endregion ILicenseFileHelper
    }
}
