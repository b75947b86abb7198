namespace VELMELIN.Commons
{
    /// <summary>
    /// The data type of a metric or a domain, as the data-point model states it.
    /// </summary>
    public enum DataType
    {
        Unknown,
        Monetary,
        String,
        Date,
        Integer,
        Decimal,
        Percentage,
        Boolean,
        Enumeration,
        True,
        Uri,
        MemberType,
        MetricType,
        E = Enumeration,
    }
}
