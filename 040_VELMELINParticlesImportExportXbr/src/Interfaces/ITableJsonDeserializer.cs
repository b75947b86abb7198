/*
 * Declares turning raw JSON bytes into a TableJson table model.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

public interface ITableJsonDeserializer
{
    TableJson Deserialize(ReadOnlyMemory<byte> jsonText);
}
