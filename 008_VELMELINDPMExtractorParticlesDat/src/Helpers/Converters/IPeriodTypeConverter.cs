/*
 * Converts a string value into a period type; the result can be null.
 */
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public interface IPeriodTypeConverter
{
    PeriodType? GetPeriodType(string value);
}
