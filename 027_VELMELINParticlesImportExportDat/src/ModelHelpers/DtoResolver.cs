/*
 * Resolves a text value to a concept, first by its label and, only when no label matches, by its
 * prefix:local name. Both lookups are built once in the constructor from every concept in the
 * repository. When several concepts share a label, the column being read narrows the choice. A
 * semi-open axis or a domain fact column keeps only members of its flat hierarchy, and an open
 * axis picks its typed dimension. Any ambiguity or miss yields null, since TConcept is a class.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public abstract class DtoResolver<TConcept, TCode> where TConcept : class, IConcept, IQNameProvider where TCode : IDTOCode
    {
        private readonly IHierarchyNodeRepository _hierarchyNodeRepository;

        public DtoResolver(IRepository<TConcept, TCode> repository, ILabelRepository labelRepository, IHierarchyNodeRepository hierarchyNodeRepository)
        {
            _hierarchyNodeRepository = hierarchyNodeRepository;

            var labelCache = new Dictionary<string, IEnumerable<TConcept>>();
            var qnameCache = new Dictionary<string, TConcept>();

            foreach (var concept in repository.GetAll())
            {
                var labels = labelRepository.GetLabelsForCode(concept.Code);
                // Prefers the English label with role "label", otherwise takes any label; concepts
                // with no label text are filed under the empty string.
                var label = labels.FirstOrDefault(x => x.Role == "label" && x.LanguageCode == "en") ?? labels.FirstOrDefault();
                var name = string.IsNullOrEmpty(label?.Text) ? string.Empty : label.Text;

                if (labelCache.ContainsKey(name))
                {
                    (labelCache[name] as List<TConcept>).Add(concept);
                }
                else
                {
                    labelCache.Add(name, new List<TConcept> { concept });
                }

                var qname = GetQname(concept);
                var key = $"{qname.Prefix}:{qname.LocalName}";
                // On a duplicate prefix:local key, the first concept read wins.
                if (!qnameCache.ContainsKey(key)) qnameCache.Add(key, concept);
            }

            QNameCache = qnameCache;
            LabelCache = labelCache;
        }

        /// <summary>
        /// Virtual, so subclasses can derive the qualified name differently from the concept's own.
        /// </summary>
        protected virtual QName GetQname(TConcept concept) => concept.QName;
        public IReadOnlyDictionary<string, IEnumerable<TConcept>> LabelCache { get; }

        public IReadOnlyDictionary<string, TConcept> QNameCache { get; }

        public TConcept Resolve(string value, IDdsColumn column = null)
        {
            if (LabelCache.ContainsKey(value))
            {
                var concepts = LabelCache[value];
                if (column == null)
                {
                    // With no column, only a unique label resolves; two concepts sharing a label
                    // give null.
                    if (concepts.Count() == 1) return concepts.Single();
                }
                else if (column is IDdsContextColumn contextColumn && contextColumn.Axis is ISemiOpenAxis semiOpenAxis)
                {
                    // If every candidate is an explicit dimension, the axis's own dimension code
                    // picks it.
                    if (concepts.All(x => x is IExplicitDimension)) return concepts.SingleOrDefault(x => x.Code.Equals(semiOpenAxis.SemiOpenCategorisation.ExplicitDimensionCode));

                    return GetPossibleMembers(_hierarchyNodeRepository.GetFlatHierarchyNodes(semiOpenAxis.SemiOpenCategorisation).Select(x => x.MemberCode), concepts);
                }
                else if (column is IDdsFactColumn factColumn && factColumn.DataType == Commons.DataType.Domain)
                {
                    return GetPossibleMembers(_hierarchyNodeRepository.GetFlatHierarchyNodes(factColumn.Cell.MetricCode.Value).Select(x => x.MemberCode), concepts);
                }
                else if (column is IDdsContextColumn openContextColumn && openContextColumn.Axis is IOpenAxis openAxis)
                {
                    // An open axis matches on its typed dimension code.
                    return concepts.SingleOrDefault(x => x.Code.Equals(openAxis.TypedCategorisation.TypedDimensionCode));
                }

            }
            else if (QNameCache.ContainsKey(value)) return QNameCache[value];

            return default(TConcept);
        }

        /// <summary>
        /// Returns the one candidate whose code is in the hierarchy member list; zero or several
        /// matches give null.
        /// </summary>
        private TConcept GetPossibleMembers(IEnumerable<MemberCode> possibleMembers, IEnumerable<TConcept> objects)
        {
            var res = objects.Where(x => possibleMembers.Any(y => y.Equals(x.Code))).ToList();
            if (res.Count == 1) return res.Single();
            else return default(TConcept);
        }
    }
}
