/*
 * Contract for finding report parts inside a zip, plus a factory that creates the locator.
 */
using System.IO.Compression;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;

/// <summary>
/// Every member returns a full zip entry name, including the root directory.
/// </summary>
public interface IEbaReportStructureHelper
{
    string ParametersEntry { get; }
    string FilingIndicatorsEntry { get; }
    string ReportPackageEntry { get; }
    string ReportEntry { get; }

    string GetTableEntry(string tableFileName);
}

/// <summary>
/// A helper can come from a known report name or from an already open archive.
/// </summary>
public interface IEbaReportStructureHelperFactory
{
    IEbaReportStructureHelper CreateFromReportName(string reportName);
    IEbaReportStructureHelper CreateFromReportZipFile(ZipArchive report);
}
