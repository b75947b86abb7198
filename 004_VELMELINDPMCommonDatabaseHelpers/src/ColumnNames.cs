/*
 * Holds database column names as string constants, grouped into nested static classes whose names
 * mostly mirror entries of TableNames, such as Axis for mAxis or Label for mConceptTranslation.
 * There is no state or logic: callers pick a constant like ColumnNames.Axis.ID instead of typing
 * the column text. The same text often appears under several classes because tables share column
 * names such as ConceptID. Each constant is separate, so editing one never updates the others.
 */
namespace VELMELIN.DPM.Common.DatabaseHelpers;

/// <summary>
/// Every value is a const, so it is embedded into each referencing assembly when that assembly is
/// built; after changing a text here, rebuild everything that uses it, or the old text stays in use
/// there.
/// </summary>
public static class ColumnNames
{
    public static class Axis
    {
        /// <summary>
        /// The text AxisID also appears as OpenAxisValueRestriction.AXIS_ID, Ordinate.AXIS_ID and
        /// TableAxis.AXIS_ID; a query joining those tables gets several columns of that name and
        /// has to qualify them by table.
        /// </summary>
        public const string ID = "AxisID";
        public const string ORIENTATION = "AxisOrientation";
        public const string IS_OPEN = "IsOpenAxis";
        /// <summary>
        /// ConceptID, the text of Concept.ID, is repeated in many classes here, each copy being its
        /// own constant.
        /// </summary>
        public const string CONCEPT_ID = "ConceptID";
        public const string LABEL = "AxisLabel";
        public const string OPTIONAL_KEY = "OptionalKey";
    }

    public static class CellPosition
    {
        /// <summary>
        /// Both texts match other classes: OrdinateID is also Ordinate.ID and
        /// OrdinateCategorisation.ORDINATE_ID, and CellID is also TableCell.ID.
        /// </summary>
        public const string ORDINATE_ID = "OrdinateID";
        public const string CELL_ID = "CellID";
    }

    public static class Concept
    {
        public const string ID = "ConceptID";
        public const string TYPE = "ConceptType";
        public const string OWNER_ID = "OwnerID";
        public const string CREATION_DATE = "CreationDate";
        /// <summary>
        /// Constant name and text differ here: MODIFIED_ON holds ModificationDate, and VALID_FROM
        /// and VALID_TO below hold FromDate and ToDate.
        /// </summary>
        public const string MODIFIED_ON = "ModificationDate";
        public const string VALID_FROM = "FromDate";
        public const string VALID_TO = "ToDate";
    }
    
    public static class ConceptToMatterId
    {
        /// <summary>
        /// Here and in ConceptToRelease the text ends in lowercase Id, unlike ConceptID elsewhere;
        /// an ordinal string comparison, such as string.Equals without an ignore-case option,
        /// treats ConceptId and ConceptID as different.
        /// </summary>
        public const string CONCEPT_ID = "ConceptId";
        public const string MATTER_ID = "MatterId";
    }

    public static class ConceptToRelease
    {
        public const string CONCEPT_ID = "ConceptId";
        public const string RELEASE_ID = "ReleaseId";
    }
    
    public static class ConceptualModule
    {
        public const string CODE = "ConceptualModuleCode";
        public const string LABEL = "ConceptualModuleLabel";
    }
    
    public static class ContainerInfo
    {
        public const string NAME = "ContainerName";
        public const string VERSION = "ContainerVersion";
    }
    
    public static class Dimension
    {
        public const string ID = "DimensionID";
        public const string LABEL = "DimensionLabel";
        public const string CODE = "DimensionCode";
        public const string DESCRIPTION = "DimensionDescription";
        /// <summary>
        /// Dimension and Domain prefix most of their texts, so DimensionXBRLCode and DomainXBRLCode
        /// stay distinct in one result row, while DOMAIN_ID is the plain DomainID in both classes
        /// and repeats if both tables are selected together.
        /// </summary>
        public const string XBRL_CODE = "DimensionXBRLCode";
        public const string DOMAIN_ID = "DomainID";
        public const string IS_TYPED_DIMENSION = "IsTypedDimension";
        public const string CONCEPT_ID = "ConceptID";
        public const string NAMESPACE = "DimensionNamespace";
        public const string PREFIX = "DimensionPrefix";
    }

    public static class Domain
    {
        public const string ID = "DomainID";
        public const string CODE = "DomainCode";
        public const string LABEL = "DomainLabel";
        public const string DESCRIPTION = "DomainDescription";
        public const string XBRL_CODE = "DomainXBRLCode";
        public const string DATA_TYPE = "DataType";
        public const string IS_TYPED = "IsTypedDomain";
        public const string CONCEPT_ID = "ConceptID";
        public const string PREFIX = "DomainPrefix";
        public const string DEFAULT_MEMBER_ID = "DefaultMemberID";
        public const string NAMESPACE = "DomainNamespace";
    }
    
    public static class Framework
    {
        public const string ID = "FrameworkID";
        public const string CODE = "FrameworkCode";
        public const string LABEL = "FrameworkLabel";
        public const string CONCEPT_ID = "ConceptID";
    }

    public static class Hierarchy
    {
        public const string ID = "HierarchyID";
        public const string CODE = "HierarchyCode";
        public const string LABEL = "HierarchyLabel";
        public const string DOMAIN_ID = "DomainID";
        public const string DESCRIPTION = "HierarchyDescription";
        public const string CONCEPT_ID = "ConceptID";
    }

    public static class HierarchyNode
    {
        public const string HIERARCHY_ID = "HierarchyID";
        public const string MEMBER_ID = "MemberID";
        public const string IS_ABSTRACT = "IsAbstract";
        public const string COMPARISON_OPERATOR = "ComparisonOperator";
        public const string UNARY_OPERATOR = "UnaryOperator";
        /// <summary>
        /// Order is a reserved SQL keyword, so SQL built with this text must quote it as an
        /// identifier; the same Order text is used by ModuleBusinessTemplate, Ordinate, TableAxis
        /// and TemplateOrTable, and Level also appears in Ordinate and TemplateOrTable.
        /// </summary>
        public const string ORDER = "Order";
        public const string LEVEL = "Level";
        public const string PARENT_MEMBER_ID = "ParentMemberID";
        public const string HIERARCHY_NODE_LABEL = "HierarchyNodeLabel";
        public const string CONCEPT_ID = "ConceptID";
        public const string PATH = "Path";
    }

    /// <summary>
    /// Its TableNames counterpart is LABEL, whose text is mConceptTranslation rather than a name
    /// built from Label.
    /// </summary>
    public static class Label
    {
        public const string CONCEPT_ID = "ConceptID";
        public const string LANGUAGE_ID = "LanguageID";
        public const string TEXT = "Text";
        public const string ROLE = "Role";
    }

    public static class Language
    {
        public const string ID = "LanguageID";
        public const string NAME = "LanguageName";
        public const string ENGLISH_NAME = "EnglishName";
        public const string ISO_CODE = "IsoCode";
        public const string CONCEPT_ID = "ConceptID";
    }

    public static class Member
    {
        public const string ID = "MemberID";
        public const string DOMAIN_ID = "DomainID";
        public const string MEMBER_CODE = "MemberCode";
        public const string MEMBER_LABEL = "MemberLabel";
        public const string XBRL_CODE = "MemberXBRLCode";
        public const string IS_DEFAULT = "IsDefaultMember";
        public const string CONCEPT_ID = "ConceptID";
        /// <summary>
        /// LABEL and MEMBER_LABEL both hold MemberLabel, so either constant yields the same column;
        /// changing only one of them makes them differ.
        /// </summary>
        public const string LABEL = "MemberLabel";
        public const string MEMBER_PREFIX = "MemberPrefix";
        public const string MEMBER_NAMESPACE = "MemberNamespace";
        public const string CURRENCY_PREFIX = "CurrencyPrefix";
        public const string CURRENCY_NAMESPACE = "CurrencyNamespace";
        public const string CURRENCY_CODE = "CurrencyCode";
    }
    
    public static class MemberCurrencyMapping
    {
        public const string MEMBER_ID = "MemberID";
        public const string CURRENCY = "Currency";
    }

    public static class Metric
    {
        public const string ID = "MetricID";
        public const string CORRESPONDING_MEMBER_ID = "CorrespondingMemberID";
        public const string DATA_TYPE = "DataType";
        public const string FLOW_TYPE = "FlowType";
        public const string BALANCE_TYPE = "BalanceType";
        /// <summary>
        /// DOMAIN_ID and REFERENCED_DOMAIN_ID both hold ReferencedDomainID, not DomainID as in
        /// Domain.ID; likewise HIERARCHY_ID here is ReferencedHierarchyID, while
        /// OpenAxisValueRestriction.HIERARCHY_ID is plain HierarchyID.
        /// </summary>
        public const string DOMAIN_ID = "ReferencedDomainID";
        public const string HIERARCHY_ID = "ReferencedHierarchyID";
        /// <summary>
        /// These two texts recur in OpenAxisValueRestriction, where the constant holding
        /// HierarchyStartingMemberID is named HIERARCHY_STARTING_MEMBER, without the _ID suffix.
        /// </summary>
        public const string HIERARCHY_STARTING_MEMBER_ID = "HierarchyStartingMemberID";
        public const string IS_STARTING_MEMBER_INCLUDED = "IsStartingMemberIncluded";
        public const string REFERENCED_DOMAIN_ID = "ReferencedDomainID";
    }

    public static class Module
    {
        public const string ID = "ModuleID";
        public const string TAXONOMY_ID = "TaxonomyID";
        public const string CODE = "ModuleCode";
        public const string CONCEPT_ID = "ConceptID";
        public const string CONCEPTUAL_ID = "ConceptualModuleID";
        public const string DEFAULT_FREQUENCY = "DefaultFrequency";
        public const string SCHEMA_REF = "XBRLSchemaRef";
        public const string MODULE_LABEL = "ModuleLabel";
        public const string MODULE_CSV = "ModuleCSV";
    }
    
    public static class ModuleBusinessTemplate
    {
        public const string MODULE_ID = "ModuleID";
        public const string ORDER = "Order";
        public const string BUSINESS_TEMPLATE_ID = "BusinessTemplateID";
    }
    
    public static class ModuleJsonSchemaRef
    {
        /// <summary>
        /// ModuleId ends in lowercase Id, unlike Module.ID and ModuleBusinessTemplate.MODULE_ID,
        /// which hold ModuleID.
        /// </summary>
        public const string MODULE_ID = "ModuleId";
        public const string JSON_SCHEMA_REF = "JsonSchemaRef";
    }
    
    public static class MultiCurrency
    {
        /// <summary>
        /// TableCode is also the text of Table.CODE; the matching TableNames entry, MULTICURRENCY,
        /// holds T__MultiCurrencyColumn rather than an m-prefixed name.
        /// </summary>
        public const string COLUMN_CODE = "ColumnCode";
        public const string TABLE_CODE = "TableCode";
    }

    public static class MultiCurrencyConfiguration
    {
        public const string CURRENCY_DIMENSION_ID = "CurrencyDimensionID";
        public const string CURRENCY_APPROACH_DIMENSION_ID = "CurrencyApproachDiemensionID";
        public const string CURRENCY_APPROACH_MEMBER_ID = "CurrencyApporachMemberID";
    }
    
    public static class Namespace
    {
        public const string PREFIX = "Prefix";
        public const string NAMESPACE = "Namespace";
    }

    public static class OpenAxisValueRestriction
    {
        public const string AXIS_ID = "AxisID";
        public const string HIERARCHY_ID = "HierarchyID";
        public const string HIERARCHY_STARTING_MEMBER = "HierarchyStartingMemberID";
        public const string IS_STARTING_MEMBER_INCLUDED = "IsStartingMemberIncluded";
    }

    public static class Ordinate
    {
        public const string AXIS_ID = "AxisID";
        public const string ID = "OrdinateID";
        public const string LABEL = "OrdinateLabel";
        public const string CODE = "OrdinateCode";
        public const string IS_DISPLAY_BEFORE_CHILDREN = "IsDisplayBeforeChildren";
        public const string IS_ABSTRACT_HEADER = "IsAbstractHeader";
        /// <summary>
        /// IsRowKey is also TableCell.IS_ROW_KEY, so selecting from both ordinates and cells yields
        /// two columns of that name.
        /// </summary>
        public const string IS_ROW_KEY = "IsRowKey";
        public const string LEVEL = "Level";
        public const string ORDER = "Order";
        /// <summary>
        /// Its text, ParentOrdinateID, is distinct from ID (OrdinateID), so both can be selected
        /// from one row without aliasing.
        /// </summary>
        public const string PARENT_ID = "ParentOrdinateID";
        public const string CONCEPT_ID = "ConceptID";
        public const string TYPE_OF_KEY = "TypeOfKey";
    }

    public static class OrdinateCategorisation
    {
        public const string ORDINATE_ID = "OrdinateID";
        public const string DIMENSION_ID = "DimensionID";
        public const string MEMBER_ID = "MemberID";
        public const string SIGNATURE = "DimensionMemberSignature";
        public const string SOURCE = "Source";
        /// <summary>
        /// DPS is also TableCell.DPS; selecting both tables gives two DPS columns.
        /// </summary>
        public const string DPS = "DPS";
    }
    
    public static class Owner
    {
        public const string ID = "OwnerID";
        public const string NAME = "OwnerName";
        public const string NAMESPACE = "OwnerNamespace";
        public const string LOCATION = "OwnerLocation";
        public const string PREFIX = "OwnerPrefix";
        public const string COPYRIGHT = "OwnerCopyright";
        public const string PARENT = "ParentOwnerID";
        public const string CONCEPT_ID = "ConceptID";
    }
    
    public static class Release
    {
        /// <summary>
        /// The texts are the bare Id and Code rather than prefixed names such as OwnerID, so
        /// queries joining mRelease to other tables should qualify them with the table name.
        /// </summary>
        public const string ID = "Id";
        public const string OWNER_ID = "OwnerID";
        public const string CODE = "Code";
    }

    public static class Schema
    {
        /// <summary>
        /// Lowercase type and name match the columns of SQLite's built-in sqlite_schema table,
        /// named by TableNames.SQLITE_SCHEMA; there, type tells whether a row is a table, index,
        /// view or trigger.
        /// </summary>
        public const string TYPE  = "type";
        public const string NAME = "name";
    }
    
    public static class Table
    {
        public const string ID = "TableID";
        public const string CODE = "TableCode";
        public const string LABEL = "TableLabel";
        public const string VALID_FROM = "FromDate";
        public const string VALID_TO = "ToDate";
        public const string FILING_INDICATOR_CODE = "XbrlFilingIndicatorCode";
        public const string XBRL_CODE = "XbrlTableCode";
        public const string CONCEPT_ID = "ConceptID";
        public const string Y_DIM_VAL = "YDimVal";
        public const string Z_DIM_VAL = "ZDimVal";
        public const string TABLE_CSV = "TableCSV";
    }

    public static class TableAxis
    {
        public const string AXIS_ID = "AxisID";
        public const string TABLE_ID = "TableID";
        public const string ORDER = "Order";
    }

    public static class TableCell
    {
        public const string ID = "CellID";
        public const string TABLE_ID = "TableID";
        public const string IS_ROW_KEY = "IsRowKey";
        public const string IS_SHADED = "IsShaded";
        public const string BUSSINESS_CODE = "BusinessCode";
        public const string DATAPOINT_SIGNATURE = "DatapointSignature";
        public const string DPS = "DPS";
        public const string IS_MULTICURRENCY = "IsMulticurrency";
    }
    
    public static class Taxonomy
    {
        public const string ID = "TaxonomyID";
        public const string FRAMEWORK_ID = "FrameworkID";
        public const string CODE = "TaxonomyCode";
        public const string LABEL = "TaxonomyLabel";
        public const string VERSION = "Version";
        public const string PUBLICATION_DATE = "PublicationDate";
        public const string TECHNICAL_STANDARD = "TechnicalStandard";
        public const string CONCEPT_ID = "ConceptID";
        /// <summary>
        /// FromDate and ToDate are the same texts as Concept.VALID_FROM/VALID_TO and
        /// Table.VALID_FROM/VALID_TO, so a join across these tables returns repeated column names
        /// unless they are aliased.
        /// </summary>
        public const string VALID_FROM = "FromDate";
        public const string VALID_TO = "ToDate";
        public const string EXCEL_TEMPLATE = "ExcelTemplate";
    }

    public static class TaxonomyTable
    {
        public const string TABLE_ID = "TableID";
        public const string ANNOTATED_TABLE_ID = "AnnotatedTableID";
        public const string TAXONOMY_ID = "TaxonomyID";
        public const string IS_SIMPLY_REUSE = "IsSimplyReuse";
    }
    
    public static class TemplateOrTable
    {
        public const string ID = "TemplateOrTableID";
        public const string TAXONOMY_ID = "TaxonomyID";
        public const string CODE = "TemplateOrTableCode";
        public const string LABEL = "TemplateOrTableLabel";
        public const string TYPE = "TemplateOrTableType";
        public const string ORDER = "Order";
        public const string LEVEL = "Level";
        public const string CONCEPT_ID = "ConceptID";
        public const string PARENT_ID = "ParentTemplateOrTableID";
    }
}
