/*
 * Holds database column names as string constants, grouped in one nested static class per table or
 * entity, so queries and data-reader mappers avoid repeating literals. Only the string values
 * reach SQL and readers; the constant names are just how C# refers to them. Several groups hold
 * the same value, such as "ConceptID", "DomainID" or "Order", because the same column name occurs
 * in more than one group. A query that joins such tables must qualify each column with its table,
 * as the table group order extractor does.
 */
namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers
{
	/// <summary>
	/// Names of the columns in the Database. Use this for queries an in mappers.
    /// <para>
    /// Usage: <c>ColumnNames.Taxonomy.ID</c> instead of "TaxonomyID"
    /// </para>
	/// </summary>
    public static class ColumnNames
    {
        /// <summary>
        /// IS_OPTIONAL holds "OptionalKey", so the constant name and the column it names differ;
        /// search by value when tracing SQL.
        /// </summary>
        public static class Axis
        {
            public const string ID = "AxisID";
            public const string ORIENTATION = "AxisOrientation";
            public const string IS_OPEN = "IsOpenAxis";
            public const string CONCEPT_ID = "ConceptID";
            public const string IS_OPTIONAL = "OptionalKey";
        }

        /// <summary>
        /// Only the two key columns, ordinate and cell, are named here; there is no ID of its own.
        /// </summary>
        public static class CellPosition
        {
            public const string ORDINATE_ID = "OrdinateID";
            public const string CELL_ID = "CellID";
        }

        /// <summary>
        /// VALID_FROM, VALID_TO and MODIFIED_ON hold "FromDate", "ToDate" and "ModificationDate",
        /// not values spelled like their names.
        /// </summary>
        public static class Concept
        {
            public const string ID = "ConceptID";
            public const string OWNER_ID = "OwnerID";
            public const string CREATION_DATE = "CreationDate";
            public const string MODIFIED_ON = "ModificationDate";
            public const string VALID_FROM = "FromDate";
            public const string VALID_TO = "ToDate";
        }

        /// <summary>
        /// DOMAIN_ID and CONCEPT_ID carry the same strings as Domain.ID and Concept.ID, so joins on
        /// them need table qualification.
        /// </summary>
        public static class Dimension
        {
            public const string ID = "DimensionID";
            public const string CODE = "DimensionCode";
            public const string XBRL_CODE = "DimensionXBRLCode";
            public const string NAMESPACE = "DimensionNamespace";
            public const string PREFIX = "DimensionPrefix";
            public const string DOMAIN_ID = "DomainID";
            public const string IS_TYPED_DIMENSION = "IsTypedDimension";
            public const string CONCEPT_ID = "ConceptID";
            public const string LABEL = "DimensionLabel";
            public const string DESCRIPTION = "DimensionDescription";
        }

        /// <summary>
        /// ID holds "DomainID", the same value as Dimension.DOMAIN_ID and Member.DOMAIN_ID.
        /// </summary>
        public static class Domain
        {
            public const string CODE = "DomainCode";
            public const string PREFIX = "DomainPrefix";
            public const string XBRL_CODE = "DomainXBRLCode";
            public const string ID = "DomainID";
            public const string CONCEPT_ID = "ConceptID";
            public const string DATA_TYPE = "DataType";
            public const string DEFAULT_MEMBER_ID = "DefaultMemberID";
            public const string NAMESPACE = "DomainNamespace";
            public const string IS_TYPED = "IsTypedDomain";
        }

        public static class Framework
        {
            public const string ID = "FrameworkID";
            public const string CODE = "FrameworkCode";
            public const string CONCEPT_ID = "ConceptID";
        }

        public static class Hierarchy
        {
            public const string ID = "HierarchyID";
            public const string CODE = "HierarchyCode";
            public const string CONCEPT_ID = "ConceptID";
            public const string DOMAIN_ID = "DomainID";
        }

        /// <summary>
        /// LEVEL and ORDER hold the plain "Level" and "Order", which Ordinate also uses; "Order"
        /// appears in TableAxis and ModuleBusinessTemplate too.
        /// </summary>
        public static class HierchyNode
        {
            public const string HIERARCHY_ID = "HierarchyID";
            public const string MEMBER_ID = "MemberID";
            public const string CONCEPT_ID = "ConceptID";
            public const string IS_ABSTRACT = "IsAbstract";
            public const string UNARY_OPERATOR = "UnaryOperator";
            public const string COMPARISON_OPERATOR = "ComparisonOperator";
            public const string LEVEL = "Level";
            public const string ORDER = "Order";
            public const string PARENT_MEMBER_ID = "ParentMemberID";
        }

        /// <summary>
        /// No ID constant here; the group names only the concept, language, text and role columns.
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
            public const string ISO_CODE = "IsoCode";
        }

        /// <summary>
        /// The currency prefix, namespace and code columns sit in this group next to the member
        /// columns.
        /// </summary>
        public static class Member
        {
            public const string ID = "MemberID";
            public const string IS_DEFAULT = "IsDefaultMember";
            public const string DOMAIN_ID = "DomainID";
            public const string MEMBER_CODE = "MemberCode";
            public const string XBRL_CODE = "MemberXBRLCode";
            public const string CONCEPT_ID = "ConceptID";
            public const string MEMBER_PREFIX = "MemberPrefix";
            public const string MEMBER_NAMESPACE = "MemberNamespace";
            public const string CURRENCY_PREFIX = "CurrencyPrefix";
            public const string CURRENCY_NAMESPACE = "CurrencyNamespace";
            public const string CURRENCY_CODE = "CurrencyCode";
            public const string LABEL = "MemberLabel";
        }

        public static class MemberCurrencyMapping
        {
            public const string MEMBER_ID = "MemberID";
            public const string CURRENCY = "Currency";
        }

        /// <summary>
        /// HIERARCHY_ID holds "ReferencedHierarchyID", not the "HierarchyID" of Hierarchy.ID. The
        /// starting-member columns share their values with OpenAxisValueRestriction.
        /// </summary>
        public static class Metric
        {
            public const string ID = "MetricID";
            public const string CORRESPONDING_MEMBER_ID = "CorrespondingMemberID";
            public const string DATA_TYPE = "DataType";
            public const string FLOW_TYPE = "FlowType";
            public const string BALANCE_TYPE = "BalanceType";
            public const string DOMAIN_ID = "DomainID";
            public const string REFERENCED_DOMAIN_ID = "ReferencedDomainID";
            public const string HIERARCHY_ID = "ReferencedHierarchyID";
            public const string HIERARCHY_STARTING_MEMBER_ID = "HierarchyStartingMemberID";
            public const string IS_STARTING_MEMBER_INCLUDED = "IsStartingMemberIncluded";
        }

        /// <summary>
        /// CONCEPTUAL_ID holds "ConceptualModuleID", a separate column from ID's "ModuleID".
        /// </summary>
        public static class Module
        {
            public const string ID = "ModuleID";
            public const string TAXONOMY_ID = "TaxonomyID";
            public const string CODE = "ModuleCode";
            public const string CONCEPT_ID = "ConceptID";
            public const string CONCEPTUAL_ID = "ConceptualModuleID";
            public const string DEFAULT_FREQUENCY = "DefaultFrequency";
            public const string SCHEMA_REF = "XBRLSchemaRef";
            public const string MODULE_CSV = "ModuleCSV";
        }

        /// <summary>
        /// The table group order extractor filters on MODULE_ID, joins BUSINESS_TEMPLATE_ID to
        /// TemplateOrTable.ID, and reads ORDER as each table group's order.
        /// </summary>
        public static class ModuleBusinessTemplate
        {
            public const string MODULE_ID = "ModuleID";
            public const string ORDER = "Order";
            public const string BUSINESS_TEMPLATE_ID = "BusinessTemplateID";
        }

        public static class MultiCurrency
        {
            public const string COLUMN_CODE = "ColumnCode";
            public const string TABLE_CODE = "TableCode";
        }

        /// <summary>
        /// These strings are matched against column names as spelled in the database, so change one
        /// only together with the schema.
        /// </summary>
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

        /// <summary>
        /// HIERARCHY_STARTING_MEMBER has no ID suffix in its name, but its value
        /// "HierarchyStartingMemberID" does.
        /// </summary>
        public static class OpenAxisValueRestriction
        {
            public const string AXIS_ID = "AxisID";
            public const string HIERARCHY_ID = "HierarchyID";
            public const string HIERARCHY_STARTING_MEMBER = "HierarchyStartingMemberID";
            public const string IS_STARTING_MEMBER_INCLUDED = "IsStartingMemberIncluded";
        }

        /// <summary>
        /// PARENT_ID holds "ParentOrdinateID", and TYPE_OF_KEY holds "TypeOfKey".
        /// </summary>
        public static class Ordinate
        {
            public const string AXIS_ID = "AxisID";
            public const string ID = "OrdinateID";
            public const string CODE = "OrdinateCode";
            public const string IS_DISPLAY_BEFORE_CHILDREN = "IsDisplayBeforeChildren";
            public const string IS_ABSTRACT_HEADER = "IsAbstractHeader";
            public const string IS_ROW_KEY = "IsRowKey";
            public const string LEVEL = "Level";
            public const string ORDER = "Order";
            public const string PARENT_ID = "ParentOrdinateID";
            public const string CONCEPT_ID = "ConceptID";
            public const string TYPE_OF_KEY = "TypeOfKey";
        }

        public static class OrdinateCategorisation
        {
            public const string ORDINATE_ID = "OrdinateID";
            public const string DIMENSION_ID = "DimensionID";
            public const string MEMBER_ID = "MemberID";
        }

        /// <summary>
        /// PARENT holds "ParentOwnerID", the same kind of self-referencing key as
        /// Ordinate.PARENT_ID.
        /// </summary>
        public static class Owner
        {
            public const string ID = "OwnerID";
            public const string NAME = "OwnerName";
            public const string NAMESPACE = "OwnerNamespace";
            public const string LOCATION = "OwnerLocation";
            public const string PREFIX = "OwnerPrefix";
            public const string COPYRIGHT = "OwnerCopyright";
            public const string PARENT = "ParentOwnerID";
        }

        /// <summary>
        /// Values are lowercase "type" and "name", unlike the PascalCase values of every other
        /// group.
        /// </summary>
        public static class Schema
        {
            public const string TYPE = "type";
            public const string NAME = "name";
        }

        /// <summary>
        /// FILING_INDICATOR_CODE holds "XbrlFilingIndicatorCode", with a different casing of the
        /// XBRL prefix than Dimension and Member.
        /// </summary>
        public static class Table
        {
            public const string ID = "TableID";
            public const string CODE = "TableCode";
            public const string FILING_INDICATOR_CODE = "XbrlFilingIndicatorCode";
            public const string CONCEPT_ID = "ConceptID";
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
            public const string IS_SHADED = "IsShaded";
            public const string TABLE_ID = "TableID";
            public const string IS_MULTICURRENCY = "IsMulticurrency";
        }

        /// <summary>
        /// ID shares the value "TaxonomyID" with Module.TAXONOMY_ID and TaxonomyTable.TAXONOMY_ID.
        /// </summary>
        public static class Taxonomy
        {
            public const string ID = "TaxonomyID";
            public const string CODE = "TaxonomyCode";
            public const string FRAMEWORK_ID = "FrameworkID";
            public const string CONCEPT_ID = "ConceptID";
            public const string VERSION = "Version";
            public const string PUBLICATION_DATE = "PublicationDate";
            public const string TECHNICAL_STANDARD = "TechnicalStandard";
        }

        /// <summary>
        /// ANNOTATED_TABLE_ID names a second table column next to TABLE_ID.
        /// </summary>
        public static class TaxonomyTable
        {
            public const string TABLE_ID = "TableID";
            public const string ANNOTATED_TABLE_ID = "AnnotatedTableID";
            public const string TAXONOMY_ID = "TaxonomyID";
        }

        /// <summary>
        /// The table group order extractor compares TYPE with "TableGroup" and reads ID as the
        /// table group ID. PARENT_ID holds "ParentTemplateOrTableID".
        /// </summary>
        public static class TemplateOrTable
        {
            public const string ID = "TemplateOrTableID";
            public const string CODE = "TemplateOrTableCode";
            public const string TYPE = "TemplateOrTableType";
            public const string CONCEPT_ID = "ConceptID";
            public const string PARENT_ID = "ParentTemplateOrTableID";
        }
    }
}
