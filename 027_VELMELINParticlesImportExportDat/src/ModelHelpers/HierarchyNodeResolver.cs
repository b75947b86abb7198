/*
 * Resolves a value to a domain member by matching it against the English labels of the hierarchy
 * nodes behind a column. For a semi-open context axis the axis categorisation supplies the nodes,
 * and for a domain-typed fact column the metric code does. Any other column has no nodes. The
 * label-to-member map is built on first use for each column and cached, so later calls for that
 * column only look it up.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public class HierarchyNodeResolver : IHierarchyNodeResolver
    {
        private readonly IHierarchyNodeRepository _hierarchyNodeRepository;
        private readonly ILabelRepository _labelRepository;
        private readonly IMemberRepository _memberRepository;
        /// <summary>
        /// One label map per column, filled lazily and never cleared, so it lives as long as the
        /// resolver.
        /// </summary>
        private readonly Dictionary<IDdsColumn, IReadOnlyDictionary<string, IMember>> _labelCache;

        public HierarchyNodeResolver(IHierarchyNodeRepository hierarchyNodeRepository, ILabelRepository labelRepository, IMemberRepository memberRepository)
        {
            _hierarchyNodeRepository = hierarchyNodeRepository;
            _labelRepository = labelRepository;
            _memberRepository = memberRepository;
            _labelCache = new Dictionary<IDdsColumn, IReadOnlyDictionary<string, IMember>>();
        }
        public IMember Resolve(string value, IDdsColumn column)
        {
            if (_labelCache.ContainsKey(column))
            {
                if (_labelCache[column].ContainsKey(value)) return _labelCache[column][value];
                // A cached column with no matching label gives null without rebuilding.
                return null;
            }

            // Defaults to no nodes, so columns of other kinds get an empty map.
            var hierarchyNodes = Enumerable.Empty<DPM.DTO.Model.Dictionary.Domains.Hierarchies.IHierarchyNode>();

            if (column is IDdsContextColumn contextColumn && contextColumn.Axis is ISemiOpenAxis semiOpenAxis)
            {
                hierarchyNodes = _hierarchyNodeRepository.GetFlatHierarchyNodes(semiOpenAxis.SemiOpenCategorisation);
            }
            else if (column is IDdsFactColumn factColumn && factColumn.DataType == Commons.DataType.Domain)
            {
                hierarchyNodes = _hierarchyNodeRepository.GetFlatHierarchyNodes(factColumn.Cell.MetricCode.Value);
            }

            // If two nodes in the hierarchy share a label, the first one is kept; nodes without a
            // label are skipped.
            var localCache = new Dictionary<string, IMember>();
            foreach (var node in hierarchyNodes)
            {
                string label;
                try
                {
                    label = _labelRepository.GetLabel(node.Code, "en", "label");
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
                if (!localCache.ContainsKey(label)) localCache.Add(label, _memberRepository.GetByCode(node.MemberCode));
            }
            // The map is cached even when empty, so a column with no nodes resolves to null from
            // then on.
            _labelCache.Add(column, localCache);

            if(localCache.ContainsKey(value)) return localCache[value];

            return null;
        }
    }
}
