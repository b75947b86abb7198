using System;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers;

/// <summary>
/// Occurs when a worksheet is not found on a workbook
/// </summary>
public sealed class WorksheetNotFoundException : Exception {
    /// <summary>
    /// <see cref="WorksheetNotFoundException"/> class constructor
    /// </summary>
    public WorksheetNotFoundException() { }
}
