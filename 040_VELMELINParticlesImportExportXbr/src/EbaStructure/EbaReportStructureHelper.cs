/*
 * Builds the paths of entries inside a report zip, all under one root directory name. The factory
 * takes that root either from a given report name or from the first segment of the zip's first
 * entry name. Callers then open entries through the helper's properties and GetTableEntry.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using System.IO.Compression;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure
{
    public class EbaReportStructureHelper : IEbaReportStructureHelper
    {
        private readonly string _rootDirectoryName;

        public EbaReportStructureHelper(string rootDirectoryName)
        {
            _rootDirectoryName = rootDirectoryName;
        }

        public string ReportPackageEntry
        {
            // Zip entry names use '/' as the separator on every platform. That is why paths here
            // are joined with it instead of Path.Combine.
            get { return _rootDirectoryName + "/META-INF/reportPackage.json"; }
        }

        public string ParametersEntry
        {
            get { return _rootDirectoryName + "/reports/parameters.csv"; }
        }

        public string ReportEntry
        {
            get { return _rootDirectoryName + "/reports/report.json"; }
        }

        public string FilingIndicatorsEntry
        {
            get { return _rootDirectoryName + "/reports/FilingIndicators.csv"; }
        }

        /// <summary>
        /// The table file name is appended unchanged after "reports/". It may therefore contain
        /// further subfolders.
        /// </summary>
        public string GetTableEntry(string tableFileName)
        {
            return _rootDirectoryName + "/reports/" + tableFileName;
        }
    }

    public class EbaReportStructureHelperFactory : IEbaReportStructureHelperFactory
    {
        public IEbaReportStructureHelper CreateFromReportName(string reportName) => new EbaReportStructureHelper(reportName);

        public IEbaReportStructureHelper CreateFromReportZipFile(ZipArchive report)
        {
            // Given a first entry of "rep1/META-INF/reportPackage.json", the root is "rep1". If
            // that name has no '/', the whole name is used. An empty archive makes First() throw
            // InvalidOperationException.
            var firstDirName = report.Entries.First().FullName.Split('/')[0];
            return new EbaReportStructureHelper(firstDirName);
        }
    }
}
