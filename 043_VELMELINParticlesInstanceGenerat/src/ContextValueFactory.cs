/*
 * Produces the value of each context column when a row of a DDS table is generated.
 * GetContextValue picks the path by axis kind: a semi-open axis yields one explicit member per
 * column, chosen once and reused for every row, while an open axis yields a random typed value
 * that differs per row index. Both results are held in instance dictionaries, so values persist
 * across calls on the same factory. Any other axis kind throws NotImplementedException.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator;

public class ContextValueFactory : IContextValueFactory
{
    /// <summary>
    /// Number of duplicate draws allowed within one call before the open-axis path gives up.
    /// </summary>
    private const int MAX_DUPLICATE_DRAWS = 10000;

    /// <summary>
    /// Drawn values per typed dimension, keyed by dimension code rather than by column, so open
    /// columns sharing a dimension read the same sequence, and row i reads the element at position
    /// i of the set.
    /// </summary>
    private readonly IDictionary<DimensionCode, HashSet<object>> _typedDimensionCache;
    /// <summary>
    /// Chosen member per semi-open column, filled on the first request for that column.
    /// </summary>
    private readonly IDictionary<IDdsContextColumn, IMember> _explicitDimensionCache;
    private readonly IRandomValueFactory _randomValueFactory;
    private readonly IHierarchyNodeRepository _hierarchyNodeRepository;
    private readonly IDomainRepository _domainRepository;
    private readonly IMemberRepository _memberRepository;

    public ContextValueFactory(IRandomValueFactory randomValueFactory, IHierarchyNodeRepository hierarchyNodeRepository, IDomainRepository domainRepository, IMemberRepository memberRepository)
    {
        _randomValueFactory = randomValueFactory;
        _hierarchyNodeRepository = hierarchyNodeRepository;
        _domainRepository = domainRepository;
        _memberRepository = memberRepository;
        _explicitDimensionCache = new Dictionary<IDdsContextColumn, IMember>();
        _typedDimensionCache = new Dictionary<DimensionCode, HashSet<object>>();
    }

    public object GetContextValue(IDdsContextColumn contextColumn, int rowIndex, IRangesConfiguration factRangeConfiguration)
    {
        if (contextColumn.Axis is ISemiOpenAxis)
            return GetSemiOpenContextValue(contextColumn);

        if (contextColumn.Axis is IOpenAxis)
            return GetOpenContextValue(contextColumn, rowIndex, factRangeConfiguration);

        throw new NotImplementedException();
    }

    private object GetSemiOpenContextValue(IDdsContextColumn semiOpenContextColumn)
    {
        if (!_explicitDimensionCache.ContainsKey(semiOpenContextColumn))
        {
            var dimensionCode = GetDimensionCode(semiOpenContextColumn);
            // The domain's default member is left out of the candidates below.
            var defaultMemberCode = (_domainRepository.GetByCode(dimensionCode.DomainCode) as IExplicitDomain)
                .DefaultMemberCode;
            var hierarchyNodes = _hierarchyNodeRepository.GetFlatHierarchyNodes(((ISemiOpenAxis)semiOpenContextColumn.Axis).SemiOpenCategorisation)
               .Where(x => !x.IsAbstract && x.MemberCode != defaultMemberCode)
               .ToList();

            // Keeps the shallowest non-abstract nodes, then takes the one with the lowest Order:
            // for nodes at (level 1, order 3), (level 1, order 2) and (level 2, order 1), the
            // second is chosen. If no node remains, First throws InvalidOperationException.
            hierarchyNodes = hierarchyNodes.Where(x => x.Level == hierarchyNodes.Min(y => y.Level)).ToList();
            var hierarchyNode = hierarchyNodes.First(x => x.Order == hierarchyNodes.Min(y => y.Order));
            var member = _memberRepository.GetByCode(hierarchyNode.MemberCode);
            _explicitDimensionCache.Add(semiOpenContextColumn, member);
        }

        return _explicitDimensionCache[semiOpenContextColumn];
    }

    private object GetOpenContextValue(IDdsContextColumn openContextColumn, int rowIndex, IRangesConfiguration factRangeConfiguration)
    {
        var dimensionCode = GetDimensionCode(openContextColumn);

        if (!_typedDimensionCache.ContainsKey(dimensionCode))
            _typedDimensionCache.Add(dimensionCode, new HashSet<object>());

        // Grows the set until it holds rowIndex + 1 values; a random duplicate does not raise
        // Count, so the loop draws again, which keeps row keys unique. A data type or range with
        // too few distinct values stops after MAX_DUPLICATE_DRAWS duplicates instead of drawing
        // for ever.
        var duplicateDraws = 0;
        while (_typedDimensionCache[dimensionCode].Count <= rowIndex)
            if (!_typedDimensionCache[dimensionCode].Add(_randomValueFactory.GetValue(openContextColumn.DataType, factRangeConfiguration))
                && ++duplicateDraws == MAX_DUPLICATE_DRAWS)
                throw new InvalidOperationException($"The typed dimension {dimensionCode} has fewer than {rowIndex + 1} distinct values to draw from.");

        // A row index below the current count reads back a value already drawn, without drawing
        // again.
        return _typedDimensionCache[dimensionCode].ElementAt(rowIndex);
    }

    /// <summary>
    /// Takes the explicit dimension of a semi-open axis or the typed dimension of an open axis,
    /// mirroring the axis checks in GetContextValue and throwing for any other kind.
    /// </summary>
    private DimensionCode GetDimensionCode(IDdsContextColumn contextColumn)
    {
        if (contextColumn.Axis is ISemiOpenAxis semiOpenAxis)
            return semiOpenAxis.SemiOpenCategorisation.ExplicitDimensionCode;
        if (contextColumn.Axis is IOpenAxis openAxis)
            return openAxis.TypedCategorisation.TypedDimensionCode;
        throw new NotImplementedException();
    }
}
