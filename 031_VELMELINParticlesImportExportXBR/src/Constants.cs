/*
 * Fixed strings for XBRL instance documents: XML declaration values, local names of attributes and
 * elements, namespace URIs with their usual prefixes, the pure measure and a date format.
 */
namespace VELMELIN.Particles.ImportExport.XBRL.Common
{
    public static class Constants
    {
        public const string XML_VERSION = "1.0";
        public const string XML_ENCODING = "UTF-8";

        /// <summary>
        /// Local names only. None of them carries a prefix or a namespace.
        /// </summary>
        public static class Attributes
        {
            /// <summary>
            /// In XBRL, href and type are XLink attributes, as on schemaRef, and take the xlink
            /// prefix.
            /// </summary>
            public const string HREF = "href";
            public const string TYPE = "type";
            public const string ID = "id";
            public const string SCHEMA = "scheme";
            public const string FILED = "filed";
            public const string CONTEXT_REF = "contextRef";
            public const string DECIMALS = "decimals";
            public const string UNIT_REF = "unitRef";
            public const string DIMENSION = "dimension";
            /// <summary>
            /// In XML Schema, nil is an attribute of the schema-instance namespace and is written
            /// xsi:nil.
            /// </summary>
            public const string NIL = "nil";
        }

        public static class Elements
        {
            public const string XBRL = "xbrl";
            public const string SCHEMA_REF = "schemaRef";
            public const string UNIT = "unit";
            public const string MEASURE = "measure";
            public const string CONTEXT = "context";
            public const string ENTITY = "entity";
            public const string IDENTIFIER = "identifier";
            public const string PERIOD = "period";
            public const string INSTANT = "instant";
            public const string SCENARIO = "scenario";
            public const string EXPLICIT_MEMBER = "explicitMember";
            public const string TYPED_MEMEBR = "typedMember";
            public const string F_INDICATORS = "fIndicators";
            public const string FILING_INDICATOR = "filingIndicator";
        }

        /// <summary>
        /// Namespace URIs. Each one has an entry of the same name in Prefixes.
        /// </summary>
        public static class Namespaces
        {
            public const string INSTANCE = "http://www.xbrl.org/2003/instance";
            public const string XMLSCHEMA_INSTANCE = "http://www.w3.org/2001/XMLSchema-instance";
            /// <summary>
            /// The dimension members explicitMember and typedMember belong to this namespace.
            /// </summary>
            public const string XBRLDI = "http://xbrl.org/2006/xbrldi";
            public const string XLINK = "http://www.w3.org/1999/xlink";
            public const string LINKBASE = "http://www.xbrl.org/2003/linkbase";

            public const string FILING_INDICATORS = "http://www.eurofiling.info/xbrl/ext/filing-indicators";
        }

        /// <summary>
        /// Prefixes are only conventions. XML matches names by namespace URI, so another prefix
        /// bound to the same URI names the same element.
        /// </summary>
        public static class Prefixes
        {
            public const string XMLSCHEMA_INSTANCE = "xsi";
            public const string INSTANCE = "xbrli";
            public const string XLINK = "xlink";
            public const string LINKBASE = "link";
            public const string XBRLDI = "xbrldi";
            public const string FILING_INDICATORS = "find";
        }

        public static class Values
        {
            /// <summary>
            /// Measure of an XBRL unit for dimensionless numbers, such as ratios.
            /// </summary>
            public const string PURE = "pure";
        }

        /// <summary>
        /// A .NET custom format: four-digit year, then two-digit month and day. MM means month,
        /// while mm would mean minutes.
        /// </summary>
        public const string DATE_PATTERN = "yyyy-MM-dd";

    }
}
