namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mConceptTranslation; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Label
{
    public int ConceptID { get; set; }

    public int LanguageID { get; set; }

    public string Role { get; set; }
}
