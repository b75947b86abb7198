/*
 * Gathers facts into a HashSet, so adding a fact equal to one already held does nothing. Facts
 * enumerates them in no promised order.
 */
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Common
{
    public sealed class FactProvider : IFactProvider
    {
        private readonly HashSet<FactBase> _facts;

        public FactProvider()
        {
            _facts = new HashSet<FactBase>();
        }

        public IEnumerable<FactBase> Facts => _facts;

        public void Add(FactBase fact) => _facts.Add(fact);
    }
}
