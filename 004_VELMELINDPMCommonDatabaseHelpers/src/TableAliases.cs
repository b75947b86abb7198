/*
 * Holds fixed alias strings for SQL text: a name for a common table expression over ordinates with
 * two table aliases, and aliases for member and currency prefixes.
 */
namespace VELMELIN.DPM.Common.DatabaseHelpers;

public static class TableAliases
{
    public static class CTE
    {
        public const string ORDINATE_CTE = "OrdinateCTE";
        public const string ORDINATE_ALIAS_1 = "OrdinateParentTable";
        public const string ORDINATE_ALIAS_2 = "OrdinateChildTable";
    }

    public static class Member
    {
        public const string MEMBER_PREFIXES_ALIAS = "MemberPrefixes";
        public const string CURRENCY_PREFIXES_ALIAS = "CurrencyPrefixes";
    }
}
