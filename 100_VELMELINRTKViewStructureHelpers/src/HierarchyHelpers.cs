/*
 * Flattens a member tree into one list in depth-first pre-order. Each member is added before its
 * descendants, and siblings keep their collection order.
 */
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Helpers
{
    public class HierarchyHelpers
    {
        public List<IMemberElement> FlattenMemberElementHierarchy(IReadOnlyCollection<IMemberElement> membersCollection)
        {
            var resultsCollection = new List<IMemberElement>();
            foreach (var node in membersCollection)
            {
                resultsCollection.Add(node);
                if (node.Children.Any())
                {
                    resultsCollection.AddRange(FlattenMemberElementHierarchy(node.Children));
                }
            }

            return resultsCollection;
        }
    }
}
