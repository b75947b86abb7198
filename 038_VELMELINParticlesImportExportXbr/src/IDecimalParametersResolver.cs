/*
 * Contract that resolves a DataType to a single integer value.
 */
using VELMELIN.Commons;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface IDecimalParametersResolver
{
    int Resolve(DataType dataType);
}
