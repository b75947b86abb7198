/*
 * Creates an object of type T that is chosen by the table mapping type.
 */
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

public interface IFactory<T> where T : class
{
    T CreateObject(TableMappingType mappingType);
}
