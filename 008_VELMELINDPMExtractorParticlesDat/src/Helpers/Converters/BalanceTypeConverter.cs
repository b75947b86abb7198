using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public sealed class BalanceTypeConverter : IBalanceTypeConverter
{
    /// <summary>
    /// Case-insensitive; null, empty or unknown text gives null instead of throwing.
    /// </summary>
    public BalanceType? GetBalanceType(string? value)
    {
        // BalanceTypeConverter values should be saved as Credit, Debit but it can happen that legacy dictionaries have lowercase enum value such as credit, debit
        // This is why lower of lowet values provided
        if (!string.IsNullOrEmpty(value))
        {
            switch (value.ToLower())
            {
                case "credit":
                    return BalanceType.Credit;
                case "debit":
                    return BalanceType.Debit;
            }
        }

        return null;
    }
}
