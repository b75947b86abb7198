/*
 * Declares a contract that derives a ContextSet from a structure and a repository for one given
 * orientation.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface ISingleOrientationContextExtractor
{
    ContextSet ExtractContextForOneOrientationOnly(IDdsStructure structure, IDdsRepository repository, Orientation orientation);
}
