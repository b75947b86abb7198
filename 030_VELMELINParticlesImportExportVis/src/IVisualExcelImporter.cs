using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import;

/// <summary>
///     Handler of DDS defined workbook import (from an Excel file)
/// </summary>
public interface IVisualExcelImporter
{
    /// <summary>
    ///     Imports a workbook represented by a stream (a file).
    /// </summary>
    /// <param name="inputStream">A byte stream of a valid Excel file.</param>
    /// <param name="ddsRepositories">DDS repositories built using DDS structures metadata.</param>
    /// <param name="filingIndicators">Filing indicators build using FI structures metadata.</param>
    void Import(Stream inputStream, IEnumerable<IDdsRepository> ddsRepositories, IEnumerable<IFilingIndicator> filingIndicators);
}
