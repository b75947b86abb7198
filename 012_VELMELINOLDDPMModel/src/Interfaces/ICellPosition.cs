/*
 * Contract for a cell position: a read-only rcCode, the axis it lies on, and its dimensional
 * categorisations.
 */
using VELMELIN.OLDDPM.Model.Enums;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface ICellPosition
    {
        string rcCode { get; }

        Axes AxisType { get; }

        IEnumerable<IDimensionalCategorisation> DimensionalCategorizations { get; }
    }
}
