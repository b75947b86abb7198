/*
 * Converts a string value into an axis Orientation, which is never null.
 */
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public interface IAxisOrientationConverter
{
    Orientation GetOrientation(string value);
}
