namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mTaxonomyTable; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class TaxonomyTable
{
    public int TableID { get; set; }

    public int? AnnotatedTableID { get; set; }
}
