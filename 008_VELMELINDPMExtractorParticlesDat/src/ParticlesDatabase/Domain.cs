namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mDomain; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Domain
{
    public bool IsTypedDomain { get; set; }

    public int ConceptID { get; set; }
}
