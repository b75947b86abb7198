namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mMetric; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Metric
{
    public int CorrespondingMemberID { get; set; }
}
