/*
 * Maps a data type string taken from XBRL onto the DataType enum. Matching ignores case because
 * the value is lowered first. Several spellings share one result, and any value without a case is
 * logged at Debug level and becomes DataType.Unknown.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.Common.DatabaseHelpers;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

/// <summary>
/// This class can convert XBRL's extracted DataType attribute into snapshot's DataType enum
/// </summary>
public sealed class DataTypeConverter : IDataTypeConverter
{
    private readonly ILogger _logger;

    public DataTypeConverter(ILogger<DataTypeConverter> logger)
    {
        _logger = logger;
    }

    public DataType GetDataType(string value)
    {
        // A null value throws here, before any case is tested. For example, "Percent" is lowered
        // to "percent" and returns DataType.Percentage.
        switch (value.ToLower())
        {
            case "monetary":
                return DataType.Monetary;
            case "string":
                return DataType.String;
            case "date":
                return DataType.Date;
            case "integer":
                return DataType.Integer;
            case "decimal":
                return DataType.Decimal;
            case "percent":
            case "percentage":
                return DataType.Percentage;
            case "boolean":
                return DataType.Boolean;
            case "enumeration":
            case "enumeration/code":
                return DataType.Enumeration;
            case "true":
            case "boolean_true":
                return DataType.True;
            case "uri":
                return DataType.Uri;
            default:
                // This method never throws for an unknown string. Callers see only Unknown, so the
                // Debug log is the only trace of the value that had no match.
                if (_logger.IsEnabled(LogLevel.Debug))
                    _logger.LogDebug("Can't map {value} to a known DataType", value);
                return DataType.Unknown;
        }
    }
}
