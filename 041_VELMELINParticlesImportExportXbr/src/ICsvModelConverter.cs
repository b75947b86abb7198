/*
 * Turns a parsed CSV model into a read-only list of rows, each a string-to-string dictionary.
 */
using System.Collections.Generic;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public interface ICsvModelConverter
    {
        IReadOnlyList<IReadOnlyDictionary<string, string>> TransformCsvRows(CsvModel.CsvModel csvModel);
    }
}
