using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.Model
{
	/// <summary>
	/// Named external properties should not share keys. In particular:
	/// <list type="bullet">
	/// <item>different semantic of the same property should have different keys</item>
	/// <item>different external properties cannot use the same key</item>
	/// </list>
	/// </summary>
	public static class ExternalPropertyKeys
	{
		public const string DATABASE_ID_KEY = "DatabaseID";
		public const string XBRL_BLACKLIST_URI_KEY = "XbrlBlacklistUri";
		public const string CSV_JSON = "CsvJson";

		public const string MATTER_ID = "MatterId";
		public const string ORDINATE_RC_CODE = "RC";

		/// <summary>
		/// Reflection picks up every public static string field, constants included, so a new key
		/// joins this list automatically. Null or empty values are skipped and duplicates kept; a
		/// non-constant field declared below this line is still null here.
		/// </summary>
		public static IReadOnlyList<string> AllKeys { get; } = typeof(ExternalPropertyKeys).GetFields(System.Reflection.BindingFlags.Public |
																									  System.Reflection.BindingFlags.Static)
																						   .Where(f => f.FieldType == typeof(string))
																						   .Select(f => f.GetValue(null)?.ToString())
																						   .Cast<string>()
																						   .Where(x => !string.IsNullOrEmpty(x))
																						   .ToList();
	}
}
