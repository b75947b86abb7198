/*
 * Column contract that adds the table cell the column describes.
 */
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.DDS.Structure;

public interface IDdsFactColumn : IDdsColumn
{
    ICell Cell { get; }
}
