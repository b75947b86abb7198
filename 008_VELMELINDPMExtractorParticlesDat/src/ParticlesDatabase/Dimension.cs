namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mDimension; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Dimension
{
    public int DomainID { get; set; }

    public bool IsTypedDimension { get; set; }
}
