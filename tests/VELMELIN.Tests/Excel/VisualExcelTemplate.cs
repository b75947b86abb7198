using ClosedXML.Excel;

namespace VELMELIN.Tests.Excel;

/// <summary>
/// The Visual Excel template of the test container's taxonomy (TF 1.0.0), which the tests store in
/// mTaxonomy.ExcelTemplate.
/// </summary>
internal static class VisualExcelTemplate
{
    /// <summary>
    /// One sheet per table, "MAPPING" (table code | ordinate code, DATA or DATAEND | row or column
    /// number | ROW, COLUMN or SHEET) and "Enumerations". T 01.01: rows r0010-r0020 at 5-6, columns
    /// c0010-c0020 at C-D. T 02.01 (open rows): one line at row 5, its key c0010 in column A, the
    /// facts c0020-c0030 in B-C.
    /// </summary>
    public static byte[] Build()
    {
        using var workbook = new XLWorkbook();
        var closed = workbook.AddWorksheet("T 01.01");
        closed.Cell("A1").SetValue("T 01.01 Balance");
        closed.Cell("C3").SetValue("c0010");
        closed.Cell("D3").SetValue("c0020");
        closed.Cell("A5").SetValue("r0010");
        closed.Cell("A6").SetValue("r0020");
        var open = workbook.AddWorksheet("T 02.01");
        open.Cell("A1").SetValue("T 02.01 Details");
        open.Cell("A3").SetValue("c0010");
        open.Cell("B3").SetValue("c0020");
        open.Cell("C3").SetValue("c0030");

        var mapping = workbook.AddWorksheet("MAPPING");
        object[][] rows =
        [
            ["T 01.01", "DATA", 5, "ROW"], ["T 01.01", "r0010", 5, "ROW"], ["T 01.01", "r0020", 6, "ROW"], ["T 01.01", "DATAEND", 6, "ROW"],
            ["T 01.01", "DATA", 3, "COLUMN"], ["T 01.01", "c0010", 3, "COLUMN"], ["T 01.01", "c0020", 4, "COLUMN"], ["T 01.01", "DATAEND", 4, "COLUMN"],
            ["T 02.01", "DATA", 5, "ROW"], ["T 02.01", "c0010", 1, "ROW"], ["T 02.01", "DATAEND", 5, "ROW"],
            ["T 02.01", "DATA", 2, "COLUMN"], ["T 02.01", "c0020", 2, "COLUMN"], ["T 02.01", "c0030", 3, "COLUMN"], ["T 02.01", "DATAEND", 3, "COLUMN"],
        ];
        mapping.Cell(1, 1).InsertData(rows);
        workbook.AddWorksheet("Enumerations").Cell("A1").SetValue("tst_BA:x1 (First basis)");

        using var stream = new MemoryStream();
        workbook.SaveAs(stream);
        return stream.ToArray();
    }
}
