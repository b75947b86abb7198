namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mOpenAxisValueRestriction; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class OpenAxisValueRestriction
{
    public int AxisID { get; set; }

    public int HierarchyID { get; set; }
}
