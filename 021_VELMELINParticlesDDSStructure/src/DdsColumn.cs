/*
 * Column base: a data type plus a link to the owning structure, which only this assembly can set.
 */
using VELMELIN.Commons;

namespace VELMELIN.Particles.DDS.Structure;

public abstract class DdsColumn : IDdsColumn
{
    protected DdsColumn(DataType dataType)
    {
        DataType = dataType;
    }

    public DataType DataType { get; init; }
    public IDdsStructure? DdsStructure { get; internal set; }
}
