namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mConceptToRelease; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class ConceptToRelease
{
    public int ConceptId { get; set; }
}
