/*
 * Stores the directory path given to its constructor as a DirectoryInfo in a private field;
 * creating a DirectoryInfo does not require the directory to exist.
 */
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using System.IO;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Builder
{
    internal class ContextAddressDeserializer
    {
        private DirectoryInfo _directoryInfo;

        public ContextAddressDeserializer(string directoryPath)
        {
            _directoryInfo = new DirectoryInfo(directoryPath);
        }
    }
}
