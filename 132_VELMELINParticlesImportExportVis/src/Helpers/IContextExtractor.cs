/*
 * Declares a contract that derives a ContextSet from one structure and one repository.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface IContextExtractor
{
    ContextSet Extract(IDdsStructure structure, IDdsRepository repository);
}
