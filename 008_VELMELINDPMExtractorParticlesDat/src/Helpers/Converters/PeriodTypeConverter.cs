using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public sealed class PeriodTypeConverter : IPeriodTypeConverter
{
    /// <summary>
    /// Case-insensitive; null, empty or unknown text gives null instead of throwing.
    /// </summary>
    public PeriodType? GetPeriodType(string? value)
    {
        // Period type converter values should be saved as Stock, Flow but it can happen that legacy dictionaries have lowercase enum value such as stock, flow
        // This is why lower of lowet values provided
        if (!string.IsNullOrEmpty(value))
        {
            switch (value.ToLower())
            {
                case "stock":
                    return PeriodType.Stock;
                case "flow":
                    return PeriodType.Flow;
            }
        }

        return null;
    }
}
