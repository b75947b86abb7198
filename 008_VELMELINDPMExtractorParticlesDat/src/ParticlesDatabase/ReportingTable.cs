namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mTemplateOrTable; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class ReportingTable
{
    public string TemplateOrTableType { get; set; }

    public int? ParentTemplateOrTableID { get; set; }
}
