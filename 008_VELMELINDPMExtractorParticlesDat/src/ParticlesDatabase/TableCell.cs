namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mTableCell; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class TableCell
{
    public int TableID { get; set; }

    public bool IsShaded { get; set; }
}
