namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mHierarchy; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Hierarchy
{
    public int DomainID { get; set; }
}
