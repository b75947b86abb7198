namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mCellPosition; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class CellPosition
{
    public int CellID { get; set; }
}
