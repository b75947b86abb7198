/*
 * Shared formatting settings: a year-month-day date pattern, a number format that uses a dot as
 * decimal separator, and indented camel-case JSON options.
 */
using System.Globalization;
using System.Text.Json;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public static class Constants
{
    public const string DateFormat = "yyyy-MM-dd";

    public static readonly NumberFormatInfo DecimalNumberFormatInfo = new()
    {
        NumberDecimalSeparator = "."
    };

    public static readonly JsonSerializerOptions CamelCaseSerializerOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };
}
