/*
 * Converts a string value into a balance type; the result can be null.
 */
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public interface IBalanceTypeConverter
{
    BalanceType? GetBalanceType(string value);
}
