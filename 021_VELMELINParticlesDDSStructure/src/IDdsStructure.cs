/*
 * Read-only view of a table with its fact, context and combined column sequences.
 */
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.DDS.Structure;

public interface IDdsStructure
{
    ITable Table { get; }

    IEnumerable<IDdsFactColumn> FactColumns { get; }
    IEnumerable<IDdsContextColumn> ContextColumns { get; }
    IEnumerable<IDdsColumn> Columns { get; }
}
