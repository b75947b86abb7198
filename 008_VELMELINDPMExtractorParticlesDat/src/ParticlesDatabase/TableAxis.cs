namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mTableAxis; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class TableAxis
{
    public int AxisID { get; set; }

    public int TableID { get; set; }
}
