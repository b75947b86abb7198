/*
 * Chooses how table JSON is parsed: dimension-based tables get the dimensional deserializer, while
 * plain and DORA row/column tables share the row/column one.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.DimensionBasedMapping;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.RowColumnBasedMapping;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class TableJsonDeserializerFactory :
    IFactory<ITableJsonDeserializer>
{
    public ITableJsonDeserializer CreateObject(TableMappingType mappingType)
    {
        // Every call returns a new instance; any other enum value throws ArgumentException.
        return mappingType switch
        {
            TableMappingType.DimensionsBased => new DimensionalTableJsonDeserializer(),
            TableMappingType.RcBased => new RCTableJsonDeserializer(),
            TableMappingType.DoraRcBased => new RCTableJsonDeserializer(),
            _ => throw new ArgumentException($"Unknown table mapping type: {mappingType}")
        };
    }
}
