/*
 * Read-only pairing of one Dimension with an enumerable of domain members.
 */
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface IDimensionalCategorisation
    {
        Dimension Dimension { get; }
        IEnumerable<IDomainMember> Members { get; }
    }
}
