/*
 * Splits the elements of an XBRL context into two groups for a given DDS structure: elements whose
 * dimension matches one of the structure's context columns, and all other elements. Results are
 * cached first by structure and then by context. A repeat call with the same pair therefore
 * returns the same SplitedContext instance without filtering again. Cached entries stay for the
 * lifetime of the helper.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Performer.Helper
{
    public class ContextSplitHelper
    {
        /// <summary>
        /// Holds the memoized split for each context within one structure.
        /// </summary>
        private class ContextCache : Dictionary<Context, SplitedContext>
        {
        }

        /// <summary>
        /// The outer cache level keeps the splits for different structures apart, because the same
        /// context splits differently under each structure.
        /// </summary>
        private Dictionary<IDDSStructure, ContextCache> _ddsStructureToCacheMapping;

        public ContextSplitHelper()
        {
            _ddsStructureToCacheMapping = new Dictionary<IDDSStructure, ContextCache>();
        }

        public SplitedContext Split(Context context, IDDSStructure ddsStructure)
        {
            var contextCache = GetContextCache(ddsStructure);
            if (contextCache.ContainsKey(context))
            {
                return contextCache[context];
            }

            // An element counts as a column element when its Dimension equals the XBRL dimension
            // code of any context column. For example, three elements with one matching dimension
            // give a one-element columns part.
            var contextColumnsPart = context.Elements.Where(x => ddsStructure.ContextColumns.Any(y => y.DimensionCode.XBRL.Equals(x.Dimension))).ToList();
            // Except keeps only distinct elements, so any duplicates among the remaining elements
            // collapse into one.
            var metricCategorisationPart = context.Elements.Except(contextColumnsPart).ToList();
			var splitedContext = new SplitedContext(contextColumnsPart, metricCategorisationPart);
            contextCache.Add(context, splitedContext);
            return splitedContext;
        }

        private ContextCache GetContextCache(IDDSStructure ddsStructure)
        {
            if (_ddsStructureToCacheMapping.ContainsKey(ddsStructure))
            {
                return _ddsStructureToCacheMapping[ddsStructure];
            }

            var cache = new ContextCache();
            _ddsStructureToCacheMapping.Add(ddsStructure, cache);
            return cache;
        }


        public class SplitedContext
        {
            public SplitedContext(IEnumerable<ContextElement> contextColumnsPart, IEnumerable<ContextElement> metricCategorisationPart)
            {
                ContextColumnsPart = contextColumnsPart;
                MetricCategorisationPart = metricCategorisationPart;
            }

            public IEnumerable<ContextElement> ContextColumnsPart { get; private set; }

            public IEnumerable<ContextElement> MetricCategorisationPart { get; private set; }
        }
    }
}
