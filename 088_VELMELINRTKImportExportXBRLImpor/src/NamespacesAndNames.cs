/*
 * Collects the XML namespaces, element names and attribute names the importer matches against when
 * reading an XBRL instance. Names meant to be used together sit in neighbouring groups, such as
 * context and scenario, unit and measure, or schemaRef and href.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Importer
{
    internal static class NamespacesAndNames
    {
        public const string DFACT_SEPARATOR = "|";

        /// <summary>
        /// ImportContextBuilder pairs this namespace with the scenario element name.
        /// </summary>
        public const string XBRL_NAMESPACE = "http://www.xbrl.org/2003/instance";
        public const string XBRL_ELEMENT = "xbrl";

        public const string CONTEXT_ELEMENT = "context";
        public const string ID_ATTRIBUTE = "id";
        public const string SCENARIO_ELEMENT = "scenario";
        public const string DIMENSION_ATTRIBUTE = "dimension";

        /// <summary>
        /// The currency constant holds the XBRL "unit" element name, not a currency code.
        /// </summary>
        public const string CURRENCY_ELEMENT = "unit";
        public const string MEASURE_ELEMENT = "measure";

        public const string CONTEXT_REFERENCE_ATTRIBUTE = "contextRef";
        public const string DECIMAL_ATTRIBUTE = "decimals";
        public const string CURRENCY_REFERENCE_ATTRIBUTE = "unitRef";

        public const string FILING_INDICATOR_NAMESPACE = "http://www.eurofiling.info/xbrl/ext/filing-indicators";
        public const string FILING_INDICATOR_NAME = "fIndicators";
        public const string FILED_ATTRIBUTE = "filed";

        public const string SCHEMA_REFERENCE_NAMESPACE = "http://www.xbrl.org/2003/linkbase";
        public const string SCHEMA_REFERENCE_NAME = "schemaRef";
        public const string HREF_ATTRIBUTE_NAME = "href";
        /// <summary>
        /// The href attribute lives in the XLink namespace, not in the linkbase namespace of its
        /// schemaRef element.
        /// </summary>
        public const string HREF_ATTRIBUTE_NAMESPACE = "http://www.w3.org/1999/xlink";

        public const string SCHEME_ATTRIBUTE_NAME = "scheme";

        public const string ENTITY_ELEMENT = "entity";
        public const string PERIOD_ELEMENT = "period";

        /// <summary>
        /// ImportContextBuilder pairs this namespace with "nil" to read the nil attribute on typed
        /// dimension members.
        /// </summary>
        public const string XMLSCHEMA_INSTANCE_NAMESPACE = "http://www.w3.org/2001/XMLSchema-instance";
        public const string NIL_ATTRIBUTE = "nil";
    }
}
