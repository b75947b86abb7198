/*
 * Column contract that adds the table axis the column describes.
 */
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.DDS.Structure;

public interface IDdsContextColumn : IDdsColumn
{
    IAxis Axis { get; }
}
