namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mHierarchyNode; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class HierarchyMemberMapping
{
    public int HierarchyID { get; set; }

    public int MemberID { get; set; }
}
