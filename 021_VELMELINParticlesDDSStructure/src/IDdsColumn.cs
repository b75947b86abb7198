/*
 * Common column contract: a data type and an optional owning structure.
 */
using VELMELIN.Commons;

namespace VELMELIN.Particles.DDS.Structure;

public interface IDdsColumn
{
    DataType DataType { get; }
    IDdsStructure? DdsStructure { get; }
}
