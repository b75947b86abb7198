/*
 * Checks whether Excel is registered for COM, and opens and saves a workbook through a hidden
 * Excel instance.
 */
using System;
using NetOffice.ExcelApi;

namespace VELMELIN.RTK.WPF.ImportExport.Helpers;

public class ExcelResaver
{
    public bool IsExcelInstalled()
    {
        return Type.GetTypeFromProgID("Excel.Application") != null;
    }

    public void ResaveXlsx(string path)
    {
        using Application application = new();
        // Turns prompts off so that no dialog can block the save.
        application.DisplayAlerts = false;


        using (Workbook workbook = application.Workbooks.Open(path))
        {
            workbook.Save();
        }

        // Closes the Excel process before the using block disposes its wrapper.
        application.Quit();
    }
}
