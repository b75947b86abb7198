/*
 * Column tied to a table cell; equality and hashing depend only on the cell and ignore the data
 * type.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.DDS.Structure;

public sealed class DdsFactColumn : DdsColumn, IDdsFactColumn
{
    public DdsFactColumn(DataType dataType, ICell tableCell) : base(dataType)
    {
        Cell = tableCell;
    }

    public ICell Cell { get; }

    #region Object overrides
    public override string? ToString()
    {
        return $"{DataType}, {Cell.CellCode}";
    }

    public override bool Equals(object? obj)
    {
        // Any IDdsFactColumn implementation can match here, checked by its hash code and then its
        // Cell.
        if (obj is not IDdsFactColumn other)
            return false;
        return GetHashCode() == other.GetHashCode()
                && Cell.Equals(other.Cell);
    }

    public override int GetHashCode()
    {
        return Cell.GetHashCode();
    }
    #endregion
}
