/*
 * Holds the fixed header and key names read in EBA xBRL-CSV files: the name/value headers and keys
 * of the parameter table, the headers of the filing indicators, and the datapoint, fact value and
 * unit columns of table files.
 */
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;

public static class EbaParametersConstants
{
    public const string ParameterNameHeader = "name";
    public const string ParameterValueHeader = "value";

    public const string EntityIdName = "entityID";
    public const string ReportDateName = "refPeriod";
    public const string ReportCurrencyName = "baseCurrency";
    public const string IntegerDecimalsName = "decimalsInteger";
    public const string MonetaryDecimalsName = "decimalsMonetary";
    public const string PercentageDecimalsName = "decimalsPercentage";
    public const string DecimalDecimalsName = "decimalsDecimal";
}

public static class FilingIndicatorsConstants
{
    public const string TableFICodeHeader = "templateID";
    public const string IsFiledHeader = "reported";
}

public static class EbaTableConstants
{
    public const string DatapointColumnName = "datapoint";
    public const string FactValueColumnName = "factValue";
    public const string CurrencyColumnName = "unit";
}
