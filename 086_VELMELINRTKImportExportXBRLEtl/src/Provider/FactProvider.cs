/*
 * Collects facts in a hash set, so a fact equal to one already held under FactBase equality is not
 * added twice. Facts exposes that same set as an enumerable.
 */
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Provider
{
    public class FactProvider : IFactProvider
    {
        public FactProvider()
        {
            InternalFacts = new HashSet<FactBase>();
        }

        internal HashSet<FactBase> InternalFacts { get; }

        public IEnumerable<FactBase> Facts => InternalFacts;
    }
}
