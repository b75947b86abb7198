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
        SHEETS,
        // the spellings of 079 and 080; ColumnBased is 079's layout that repeats rows
        COLUMN = COLUMNS,
        ROW = ROWS,
        SHEET = SHEETS,
        X = COLUMNS,
        Y = ROWS,
        Z = SHEETS,
        ColumnBased = ROWS,
        // the spellings of 123's add row and add column commands
        Horizontal = COLUMNS,
        Vertical = ROWS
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
        // Other names of the values above: the rule SQL passes numeric types in Pascal case, and
        // 080 and the original 123 lines have their own spellings. In this order ToString gives the
        // names above, but "Percentage" for PERCENTAGE.
        Date = DATE,
        Enumeration = ENUMERATION,
        DateTime = DATE,
        Decimal = DECIMAL,
        Bool = BOOLEAN,
        Percentage = PERCENTAGE,
        Integer = INTEGER,
        Monetary = MONETARY,
        UNDEFINED = NaN,
        TrueValue = TRUE,
        Text = STRING,
        Percent = PERCENTAGE
    };
}
