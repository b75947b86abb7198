using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public sealed class AxisOrientationConverter : IAxisOrientationConverter
{
    /// <summary>
    /// Accepts X, Y or Z in any letter case.
    /// </summary>
    public Orientation GetOrientation(string? value)
    {
        // Axis AxisOrientation values should be saved as X, Y, Z but it can happen that legacy dictionaries have lowercase enum value such as x, y, z
        // This is why lower of lowet values provided
        if (!string.IsNullOrEmpty(value))
        {
            switch (value.ToLower())
            {
                case "x":
                    return Orientation.X;
                case "y":
                    return Orientation.Y;
                case "z":
                    return Orientation.Z;
            }
        }
        else
        {
            // Null and empty input throw here, unlike the balance and period converters, which
            // return null.
            throw new ArgumentException("orientation value not provided");
        }

        // Reached only for a non-empty value other than x, y or z.
        throw new ArgumentException($"Unable to convert value {value} to any {typeof(Orientation)}.");
    }
}
