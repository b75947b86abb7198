/*
 * Reads an input stream into a parsed CSV model.
 */
using System.IO;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public interface ICsvReader
    {
        CsvModel.CsvModel Read(Stream inputStream);
    }
}
