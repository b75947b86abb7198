/*
 * Converts a string value into a DataType; the result type cannot be null.
 */
using VELMELIN.Commons;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;

public interface IDataTypeConverter
{
    DataType GetDataType(string value);
}
