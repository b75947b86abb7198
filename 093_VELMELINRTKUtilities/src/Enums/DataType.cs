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
        ColumnBased = ROWS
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
        // the spellings of 080; in this order ToString still gives the names above
        DateTime = DATE,
        Decimal = DECIMAL,
        Enumeration = ENUMERATION,
        Integer = INTEGER,
        Monetary = MONETARY,
        Percent = PERCENTAGE,
        Text = STRING,
        TrueValue = TRUE,
        Bool = BOOLEAN
    };
}
