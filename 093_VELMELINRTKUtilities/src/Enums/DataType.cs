using System;

namespace VELMELIN.RTK.Utilities.Enums
{
    /// <summary>
    /// Values are powers of two, so they combine, e.g. OpenColumns | OpenRows = 6.
    /// </summary>
    [Serializable]
    [Flags]
    public enum TableType
    {
        Closed = 1,
        OpenColumns = 2,
        OpenRows = 4,
        OpenSheets = 8
    };

    [Serializable]
    public enum HeaderOrientation
    {
        COLUMNS,
        ROWS,
        SHEETS
    }

    /// <summary>
    /// Members are implicitly numbered from 0, so reordering them changes stored numeric values.
    /// </summary>
    [Serializable]
    public enum DataType
    {
        BOOLEAN,
        DATE,
        DECIMAL,
        ENUMERATION,
        INTEGER,
        MONETARY,
        PERCENTAGE,
        STRING,
        TRUE,
        URI,
        NaN,
        // A cell with no data type of its own holds natural language.
        Nonnumeric,
        Metric,
        REGEXP,
        PREFIX,
        MixedMeasureDataType,
        MultiCurrencyIndicatorDataType,
        // Other names of the values above; the rule SQL passes numeric types in Pascal case. An
        // aliased value's ToString may give either name.
        UNDEFINED = NaN,
        Decimal = DECIMAL,
        Integer = INTEGER,
        Monetary = MONETARY,
        Percentage = PERCENTAGE
    };
}
