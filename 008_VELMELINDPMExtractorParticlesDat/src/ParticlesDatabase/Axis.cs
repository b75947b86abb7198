namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mAxis; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Axis
{
    public bool IsOpenAxis { get; set; }
}
