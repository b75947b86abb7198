/*
 * Serialises a CSV model into the given stream, such as a zip entry stream.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface ICsvWriter
{
    void Write(Stream outputStream, CsvModel.CsvModel model);
}
