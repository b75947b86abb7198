using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Nodes can be listed under a hierarchy, member, owner or release code, each through its own
/// parent interface. Both GetFlatHierarchyNodes overloads return nodes in order rather than as a
/// tree; the MemberCode overload expects an enumeration-type metric code.
/// </summary>
public interface IHierarchyNodeRepository : IParentRepository<IHierarchyNode, HierarchyNodeCode, HierarchyCode>,
                                          IParentRepository<IHierarchyNode, HierarchyNodeCode, MemberCode>,
                                          IParentRepository<IHierarchyNode, HierarchyNodeCode, OwnerCode>,
                                          IParentRepository<IHierarchyNode, HierarchyNodeCode, ReleaseCode>,
                                          IRepository<IHierarchyNode, HierarchyNodeCode>
{
    /// <summary>
    /// Retrieves the ordered collection of <see cref="IHierarchyNode"/>, derived from a given <see cref="ISemiOpenCategorisation"/>.
    /// </summary>
    /// <param name="semiOpenCategorisation"><see cref="ISemiOpenCategorisation"/> for which the query is made.</param>
    /// <returns>A collection of <see cref="IHierarchyNode"/>.</returns>
    IEnumerable<IHierarchyNode> GetFlatHierarchyNodes(ISemiOpenCategorisation semiOpenCategorisation);

    /// <summary>
    /// Retrieves the ordered collection of <see cref="IHierarchyNode"/>, derived from a given enumeration type <see cref="IMetric"/>.
    /// </summary>
    /// <param name="enumerationMetricCode"><see cref="IMetric"/> for which the query is made.</param>
    /// <returns>A collection of <see cref="IHierarchyNode"/>.</returns>
    IEnumerable<IHierarchyNode> GetFlatHierarchyNodes(MemberCode enumerationMetricCode);
}
