namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mAxisOrdinate; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class AxisOrdinate
{
    public int AxisID { get; set; }

    public int? ParentOrdinateID { get; set; }
}
