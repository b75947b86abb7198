namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mGetNamespacesPrefixes; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Namespace
{
    public string Prefix { get; set; }
}
