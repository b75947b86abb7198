// Stands in for NetOffice.ExcelApi: Application, Workbooks and Workbook with the members 102's
// ExcelResaver calls, passed on to an installed Excel through COM late binding. Without Excel the
// resaver never creates an Application (its IsExcelInstalled is false), as everywhere here.
using System;
using System.Runtime.InteropServices;

namespace NetOffice.ExcelApi
{
    public class Application : IDisposable
    {
        private readonly dynamic _application = Activator.CreateInstance(Type.GetTypeFromProgID("Excel.Application", true));

        public bool DisplayAlerts
        {
            get => _application.DisplayAlerts;
            set => _application.DisplayAlerts = value;
        }

        public Workbooks Workbooks => new(_application.Workbooks);

        public void Quit() => _application.Quit();

        public void Dispose() => Marshal.FinalReleaseComObject(_application);
    }

    public class Workbooks
    {
        private readonly dynamic _workbooks;

        internal Workbooks(object workbooks) => _workbooks = workbooks;

        public Workbook Open(string fileName) => new(_workbooks.Open(fileName));
    }

    public class Workbook : IDisposable
    {
        private readonly dynamic _workbook;

        internal Workbook(object workbook) => _workbook = workbook;

        public void Save() => _workbook.Save();

        public void Dispose() => Marshal.FinalReleaseComObject(_workbook);
    }
}
