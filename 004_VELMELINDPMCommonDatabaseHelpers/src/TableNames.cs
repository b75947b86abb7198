/*
 * Lists database table and view names as string constants and, once, gathers every such constant
 * into a list through reflection. GetAll returns that cached list. Adding another public static
 * string constant here puts it into the list automatically, with no second place to update.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VELMELIN.DPM.Common.DatabaseHelpers;

public static class TableNames
{
    public const string CONTAINER_INFO = "aContainerInfo";
    public const string AXIS = "mAxis";
    public const string CONCEPT = "mConcept";
    public const string RELEASE = "mRelease";
    public const string CONCEPT_TO_RELEASE = "mConceptToRelease";
    public const string CONCEPT_TO_MATTERID = "mConceptToMatterId";
    public const string CELL_POSITION = "mCellPosition";
    public const string DIMENSION = "mDimension";
    public const string DOMAIN = "mDomain";
    public const string FRAMEWORK = "mReportingFramework";
    public const string HIERARCHY = "mHierarchy";
    public const string HIERARCHY_NODE = "mHierarchyNode";
    public const string LABEL = "mConceptTranslation";
    public const string LANGUAGE = "mLanguage";
    public const string MEMBER = "mMember";
    public const string MEMBER_CURRENCY_MAPPING = "mMemberCurrencyMapping";
    public const string MEMBER_CURRENCY_MAPPING_VIEW = "vwMemberCurrencyMapping";
    public const string METRIC = "mMetric";
    public const string MODULE = "mModule";
    public const string MODULE_JSON_SCHEMA_REF = "mModuleJsonSchemaRef";
    public const string MODULE_BUSINESS_TEMPLATE = "mModuleBusinessTemplate";
    public const string MULTICURRENCY = "T__MultiCurrencyColumn";
    public const string MULTICURRENCY_CONFIGURATION_VIEW = "vwMultiCurrencyConfiguration";
    public const string NAMESPACE = "mGetNamespacesPrefixes";
    public const string NAMESPACE_VIEW = "vwGetNamespacesPrefixes";
    public const string OPEN_AXIS_VALUE_RESTRICTION = "mOpenAxisValueRestriction";
    public const string ORDINATE = "mAxisOrdinate";
    public const string ORDINATE_CATEGORISATION = "mOrdinateCategorisation";
    public const string OWNER = "mOwner";
    /// <summary>
    /// Names SQLite's built-in schema table, whose columns ColumnNames.Schema covers; like the
    /// three vw-prefixed view names, it is also returned by GetAll.
    /// </summary>
    public const string SQLITE_SCHEMA = "sqlite_schema";
    public const string TABLE = "mTable";
    public const string TABLE_AXIS = "mTableAxis";
    public const string TABLE_CELL = "mTableCell";
    public const string TAXONOMY = "mTaxonomy";
    public const string TAXONOMY_TABLE = "mTaxonomyTable";
    public const string TEMPLATE_OR_TABLE = "mTemplateOrTable";
    
    /// <summary>
    /// Built once when the type is first used: reflection picks public static string fields (const
    /// fields count, since GetValue(null) returns their literal), drops null or empty values, and
    /// Cast turns the nullable strings into string. The private _all field itself is not picked up,
    /// so the 36 constants above give 36 entries, in whatever order GetFields reports them.
    /// </summary>
    private static readonly List<string> _all = typeof(TableNames)
        .GetFields(BindingFlags.Public | BindingFlags.Static)
        .Where(f => f.FieldType == typeof(string))
        .Select(f => f.GetValue(null)?.ToString())
        .Where(x => !string.IsNullOrEmpty(x))
        .Cast<string>()
        .ToList();
    
    /// <summary>
    /// Returns the cached list itself without copying, so each call after the type's first use
    /// costs no reflection.
    /// </summary>
    public static IEnumerable<string> GetAll() => _all;

}
