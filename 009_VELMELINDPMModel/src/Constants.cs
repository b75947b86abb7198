/*
 * Legacy key strings, each marked obsolete and pointing to ExternalPropertyKeys, so any use still
 * compiles but draws an obsolete warning.
 */
namespace VELMELIN.DPM.Model;

public static class Constants
{
	[Obsolete("Use ExternalPropertyKeys class instead.")]
	public const string DATABASE_ID_KEY = "DatabaseID";

	[Obsolete("Use ExternalPropertyKeys class instead.")]
	public const string XBRL_BLACKLIST_URI_KEY = "XbrlBlacklistUri";

	[Obsolete("Use ExternalPropertyKeys class instead.")]
	public const string CSV_JSON = "CsvJson";

	/// <summary>
	/// Unlike the others, this one names ExternalPropertyKeys.MATTER_ID as its replacement, and its
	/// value differs from the MATTER_ID constant below.
	/// </summary>
	[Obsolete("Use ExternalPropertyKeys.MATTER_ID instead.")]
	public const string MATTER_TAXONOMY_ID_KEY = "MatterTaxonomyId";

	[Obsolete("Use ExternalPropertyKeys class instead.")]
	public const string MATTER_ID = "MatterId";
	
	[Obsolete("Use ExternalPropertyKeys class instead.")]
	public const string ORDINATE_RC_CODE = "RC";
}
