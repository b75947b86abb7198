/*
 * Read-only access to the dimensional categorisations attached to a table component.
 */
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface ITableComponent
    {
        IEnumerable<IDimensionalCategorisation> DimensionalCategorizations { get; }
    }
}
