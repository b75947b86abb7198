/*
 * Chooses the table-to-CSV mapper for a table mapping type and builds it around a datapoints
 * mapper taken from the injected factory for that same type. Open tables get the dimensional
 * mapper. Both closed-table kinds get the row/column mapper and differ only in the datapoints
 * mapper they receive.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export
{
    public class CsvTableMapperFactory : IFactory<ICsvTableMapper>
    {
        private readonly IFactory<IDatapointsMapper> _datapointMapperFactory;

        public CsvTableMapperFactory(IFactory<IDatapointsMapper> datapointMapperFactory)
        {
            _datapointMapperFactory = datapointMapperFactory;
        }

        public ICsvTableMapper CreateObject(TableMappingType mappingType)
        {
            switch (mappingType)
            {
                case TableMappingType.OpenTable:
                    return new DimensionalCsvTableMapper(_datapointMapperFactory.CreateObject(mappingType));
                    
                case TableMappingType.ClosedTableWithRows:
                    return new RCCsvTableMapper(_datapointMapperFactory.CreateObject(mappingType));

                case TableMappingType.ClosedTableWithoutRows:
                    return new RCCsvTableMapper(_datapointMapperFactory.CreateObject(mappingType));
            }

            // Any value not matched above, such as an enum value cast from an undefined number,
            // ends here with an ArgumentException.
            throw(new ArgumentException($"Unknown table mapping type: {mappingType}"));
        }
    }
}
