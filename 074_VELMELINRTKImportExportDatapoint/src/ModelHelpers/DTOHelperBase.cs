/*
 * Base for helpers that turn a label or a qualified name into a database ID for the concepts in a
 * repository. The constructor builds a label cache and a qualified-name cache, the second using
 * the subclass's GetQName. ResolveID tries the label first and uses the qualified name only when
 * the label is unknown.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public abstract class DTOHelperBase<T, S, LoggerCategoryType>
        where T : IConcept<S>
        where S : Code
        where LoggerCategoryType : DTOHelperBase<T, S, LoggerCategoryType>
    {
        public DTOHelperBase(IRepository<T, S> repository)
        {
            // Reading Value right away runs the query inside the constructor. The key is the first
            // label value with '°' replaced by '0', and one label can map to several IDs, each
            // taken from the "DB" external code.
            this.LabelCache = new Lazy<IReadOnlyDictionary<string, IEnumerable<int>>>(() => repository.GetAll()
                    .Select(x => new { Item = x, Label = x.Label.Values.First().Replace('°', '0') })
                    .GroupBy(x => x.Label)
                    .ToDictionary(x => x.Key, x => x.Select(y => Convert.ToInt32(y.Item.ExternalCodes["DB"]))))
                .Value;

            // Keyed by qualified name; a repeated name makes ToDictionary throw.
            this.QNameCache = new Lazy<IReadOnlyDictionary<string, int>>(() => repository.GetAll().Take(500000)
                    .Select(x => new { Item = x, QName = GetQName(x) })
                    .ToDictionary(x => x.QName, x => Convert.ToInt32(x.Item.ExternalCodes["DB"])))
                .Value;
        }

        public abstract string GetQName(IConcept<S> concept);

        public IReadOnlyDictionary<string, IEnumerable<int>> LabelCache { get; }
        public IReadOnlyDictionary<string, int> QNameCache { get; }

        public int? ResolveID(string value, IDDSColumn column = null)
        {
            if (LabelCache.ContainsKey(value))
            {
                var result = LabelCache[value];

                // Without a column, an ambiguous label yields null rather than one of its IDs.
                if (column == null)
                {
                    if (result.Count() == 1)
                        return result.Single();
                    else
                        return null;
                }

                // With a column, the result is the one candidate among that column's possible
                // members, or the one equal to an open column's dimension ID. SingleOrDefault
                // throws if two candidates fit. Other column types fall through to null, and a
                // known label never falls back to the qualified name.
                switch (column)
                {
                    case IDDSSemiOpenContextColumn contextColumn:
                        return result.Select(x => (int?)x)
                            .SingleOrDefault(x => contextColumn.PossibleMembers.Any(y => y.ID == x));

                    case IDDSEnumerationFactColumn factColumn:
                        return result.Select(x => (int?)x)
                            .SingleOrDefault(x => factColumn.PossibleMembers.Any(y => y.ID == x));

                    case IDDSOpenContextColumn openContextColumn:
                        return result.Select(x => (int?)x)
                            .SingleOrDefault(x => openContextColumn.DimensionCode.ID == x);
                }
            }
            else if (QNameCache.ContainsKey(value))
                return QNameCache[value];

            return null;
        }
    }
}
