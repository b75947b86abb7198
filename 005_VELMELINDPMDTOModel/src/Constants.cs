namespace VELMELIN.DPM.DTO.Model;

/// <summary>
/// These values are the key names looked up in configuration, so changing one changes which setting
/// is read.
/// </summary>
public static class Constants
{
    public const string DATABASE_ID_KEY = "DatabaseID"; // This key is used to ensure that the Excel and DPM Repository are the same.

    public const string XBRL_BLACKLIST_URI_KEY = "XbrlBlacklistUri";

    public const string CSV_JSON = "CsvJson";

    public const string MATTER_TAXONOMY_ID_KEY = "MatterTaxonomyId"; // PK for dns.dTaxonomy table
}
