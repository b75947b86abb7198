namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mOrdinateCategorisation; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class OrdinateCategorisation
{
    public int DimensionID { get; set; }

    public int OrdinateID { get; set; }
}
