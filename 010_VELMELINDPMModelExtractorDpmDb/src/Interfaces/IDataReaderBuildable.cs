/*
 * Contract for building one T from the current IDataReader row.
 */
using System.Data;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces
{
    public interface IDataReaderBuildable<T>
    {
        T Build(IDataReader row);
    }
}
