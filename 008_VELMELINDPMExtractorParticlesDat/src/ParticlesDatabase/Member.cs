namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mMember; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class Member
{
    public int DomainID { get; set; }

    public bool IsDefaultMember { get; set; }
}
