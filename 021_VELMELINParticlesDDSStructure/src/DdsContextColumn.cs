/*
 * Column tied to a table axis; equality and hashing depend only on the axis, so two columns with
 * different data types but the same axis compare equal.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.DDS.Structure;

public sealed class DdsContextColumn : DdsColumn, IDdsContextColumn
{
    public DdsContextColumn(DataType dataType, IAxis axis) : base(dataType)
    {
        Axis = axis;
    }

    public IAxis Axis { get; }

    #region Object overrides

    public override string ToString()
    {
        return $"{DataType}, {Axis.AxisCode}";
    }

    public override bool Equals(object? obj)
    {
        if (obj is not DdsContextColumn other)
            return false;
        // Comparing hash codes first rejects unequal columns cheaply before the full axis
        // comparison.
        return GetHashCode() == other.GetHashCode()
                && Axis.Equals(other.Axis);
    }

    public override int GetHashCode()
    {
        return Axis.GetHashCode();
    }

    #endregion
}
