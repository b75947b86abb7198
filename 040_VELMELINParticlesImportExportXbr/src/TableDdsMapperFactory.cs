/*
 * Creates a TableDdsMapper for a mapping type by pairing a newly created JSON deserializer for
 * that type with the shared logger. An unknown type makes the deserializer factory throw before
 * any mapper is built.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class TableDdsMapperFactory : IFactory<ITableDdsMapper>
{
    private readonly IFactory<ITableJsonDeserializer> _deserializerFactory;
    private readonly ILogger<TableDdsMapper> _mapperLogger;

    public TableDdsMapperFactory(IFactory<ITableJsonDeserializer> deserializerFactory, ILogger<TableDdsMapper> mapperLogger)
    {
        _deserializerFactory = deserializerFactory;
        _mapperLogger = mapperLogger;
    }

    public ITableDdsMapper CreateObject(TableMappingType mappingType)
    {
        return new TableDdsMapper(_deserializerFactory.CreateObject(mappingType), _mapperLogger);
    }
}
