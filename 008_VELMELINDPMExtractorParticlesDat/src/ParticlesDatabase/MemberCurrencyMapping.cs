namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mMemberCurrencyMapping; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class MemberCurrencyMapping
{
    public int MemberID { get; set; }

    public string Currency { get; set; }
}
