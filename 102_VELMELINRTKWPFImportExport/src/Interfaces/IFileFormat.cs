namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IFileFormat
{
    /// <summary>
    /// Holds the extension pattern for this format, as used by file dialogs.
    /// </summary>
    string FileExtensions { get; }
    string FullName { get; }
    string Name { get; }
    FormatType Type { get; }
    /// <summary>
    /// False when the format cannot be used on this machine.
    /// </summary>
    bool IsAvailable { get; }
}

public enum FormatType
{
    XBRL,
    DPL,
    VisualExcel,
    XBRLCSV,
    // Offered by the program, with no exporter: FileFormat leaves them unavailable.
    Pdf,
    Csv,
    // Names the program (123) uses for the formats above.
    Xbrl = XBRL,
    FullXbrlInstance = XBRL,
    XbrlCsv = XBRLCSV,
    SimpleXbrlInstance = XBRLCSV,
    ExcelConvention = VisualExcel
}
