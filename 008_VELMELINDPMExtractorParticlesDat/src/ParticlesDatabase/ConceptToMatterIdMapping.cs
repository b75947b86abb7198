namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mConceptToMatterId; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class ConceptToMatterIdMapping
{
    public int ConceptId { get; set; }
}
