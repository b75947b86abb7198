/*
 * Builds one T from the row the data reader currently points at.
 */
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces
{
    public interface IDataReaderBuildable<T>
    {
        T Build(IDataReader row);
    }
}
