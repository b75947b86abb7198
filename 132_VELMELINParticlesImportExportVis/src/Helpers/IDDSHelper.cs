/*
 * Declares two yes-or-no checks: one on a structure for a given orientation, and one on a
 * repository.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface IDDSHelper
{
    bool ContainsOpenAxis(IDdsStructure structure, Orientation orientation);
    bool IsReported(IDdsRepository repository);
}
