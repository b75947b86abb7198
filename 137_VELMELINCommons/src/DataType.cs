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
        // Kinds the XBRL parts (032, 034) name that the data-point model here never gives.
        SolvencyRatio,
        AccComparison,
        MetricDomain,
        ExplicitDimensionMember,
        Long,
        Check,
        // 041 reads it beside String, so it is a kind of its own.
        IntegerOrString,
        E = Enumeration,
        // Other spellings of the same kinds, as the Particles parts write them: an enumeration
        // fact or a semi-open key holds a member (017, 022, 043); the "true" type is a boolean
        // flag (017, 043).
        Member = Enumeration,
        Item = Enumeration,
        BooleanId = True,
        Text = True,
        URI = Uri,
        // The Excel parts' spellings: an enumeration is "Enumerated" (025), "Domain" (027),
        // "Memebership" (132); 030 writes the lowercase names of the XBRL types.
        Enumerated = Enumeration,
        Domain = Enumeration,
        Memebership = Enumeration,
        boolean = Boolean,
        date = Date,
        integer = Integer,
        @decimal = Decimal,
        monetary = Monetary,
        percentage = Percentage,
        enumeration = Enumeration,
        @string = String,
        boolean_flag = True,
        // The XBRL parts' spellings (032, 034): a percentage is "Percent", a monetary amount
        // "Currency", an enumeration "MultipleChoice".
        Percent = Percentage,
        Currency = Monetary,
        MultipleChoice = Enumeration,
    }
}
