/*
 * Declares a contract that derives a ContextSet from a structure and a repository, without taking
 * an orientation.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface IManyOrientationContextExtractor
{
    ContextSet ExtractContextForManyOrientations(IDdsStructure structure, IDdsRepository repository);
}
