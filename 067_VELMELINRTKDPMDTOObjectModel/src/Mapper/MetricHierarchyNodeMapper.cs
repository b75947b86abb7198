/*
 * Converts an old-model hierarchy node into a DTO metric hierarchy node. ConceptMapper copies the
 * concept fields, the node code is qualified by the hierarchy parts the caller passes, and the
 * node's member becomes a plain metric code.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = VELMELIN.RTK.DPM.DTO.Codes;
    using Model = Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class MetricHierarchyNodeMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.MetricHierarchyNode Map(OldModel.HierarchyNode srcHierarchyNode, string hierarchyCode, string hierarchyOwner, string hierarchyRelease)
        {
            var destNode = new Model.MetricHierarchyNode();

            mapper.Map(srcHierarchyNode, destNode);

            destNode.ComparisonOperator = srcHierarchyNode.ComparisonOperator;
            // HierCode takes the hierarchy owner before its code, which is the reverse of this
            // method's parameter order.
            destNode.Code = new Codes.HierCode(hierarchyOwner, hierarchyCode, hierarchyRelease, srcHierarchyNode.Owner.Code, srcHierarchyNode.Code, srcHierarchyNode.Release);
            destNode.ExternalCodes = srcHierarchyNode.ExternalCodes;
            destNode.IsAbstract = srcHierarchyNode.isAbstract;

            // The node's Member must be a Concept; otherwise the as-cast gives null and reading
            // Owner throws.
            destNode.MetricCode = new Codes.Code((srcHierarchyNode.Member as OldModel.Concept).Owner.Code, (srcHierarchyNode.Member as OldModel.Concept).Code, (srcHierarchyNode.Member as OldModel.Concept).Release);

            destNode.Weight = srcHierarchyNode.Weight;

            return destNode;
        }
    }
}
