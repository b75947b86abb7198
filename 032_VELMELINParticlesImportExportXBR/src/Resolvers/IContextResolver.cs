/*
 * Declares two ways to derive context elements: all elements implied by a fact column, or an
 * optional element for one context column's value in a row.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public interface IContextResolver
    {
        IEnumerable<ContextElement> ResolveContext(IDdsFactColumn factColumn);
        ContextElement? ResolveContext(IDdsContextColumn contextColumn, IDdsRepositoryRow row);
    }
}
