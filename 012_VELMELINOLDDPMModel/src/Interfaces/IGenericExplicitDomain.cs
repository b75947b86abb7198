/*
 * Extends IDomain with settable collections of members, typed by T, and of hierarchies.
 */
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface IGenericExplicitDomain<T> : IDomain
    {
        IEnumerable<T> Members { get; set; }

        IEnumerable<Hierarchy> Hierarchies { get; set; }
    }
}
