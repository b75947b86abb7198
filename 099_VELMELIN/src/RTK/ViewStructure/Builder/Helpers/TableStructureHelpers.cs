using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Builder.Helpers
{
    /// <summary>
    /// Counting and lookup helpers over header trees, used to size and locate table headers.
    /// </summary>
    public class TableStructureHelpers
    {
        /// <summary>
        /// Counts the non abstract headers the specified parent header has underneath it.
        /// </summary>
        /// <param name="parentHeader">The parent header.</param>
        public int NonAbstractUnderCount(IHeaderElement parentHeader, bool isRoot = true)
        {
            // A header without children counts 0 here, even a non-abstract root.
            if (!parentHeader.Children.Any())
            {
                return 0;
            }

            int count = 0;
            foreach (IHeaderElement child in parentHeader.Children)
            {
                if (child is IClosedHeaderElement && !(child as IClosedHeaderElement).IsAbstractHeader)
                {
                    count++;
                }

                // if the parent header is an closed abstract member header but has no children then it should count as non-abstract.
                if (child is IClosedHeaderElement && (child as IClosedHeaderElement).IsAbstractHeader && !child.Children.Any())
                {
                    count++;
                }
                // Recursing with isRoot false stops the child being counted a second time by the
                // parent checks below.
                count += this.NonAbstractUnderCount(child, false);
            }

            // check if the parent header must also be considered
            if ((parentHeader is IClosedHeaderElement && !(parentHeader as IClosedHeaderElement).IsAbstractHeader) & isRoot)
            {
                count++;
            }

            // if the parent header is an abstract member header that has no children then it should count as non-abstract.
            if ((parentHeader is IClosedHeaderElement && (parentHeader as IClosedHeaderElement).IsAbstractHeader && !parentHeader.Children.Any()) & isRoot)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Gets the first header in the hierarchy with the specified level.
        /// </summary>
        /// <param name="headers">The headers to check.</param>
        /// <param name="level">The header level to look for.</param>
        /// <returns>The first header that has the specified level in the hierarchy.</returns>
        public IHeaderElement GetFirstInDepth(IReadOnlyCollection<IHeaderElement> headers, int level)
        {
            if (!headers.Any())
            {
                return null;
            }

            // Levels start at 1: level 1 returns the first header in the list. A level of 0 or
            // less never reaches lev 0 and returns null once the leaves are passed.
            int lev = level - 1;
            if (lev == 0)
            {
                return headers.First();
            }
            foreach (IHeaderElement header in headers)
            {
                if (header.Children.Any())
                {
                    var result = GetFirstInDepth(header.Children, lev);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the maximum depth of the header hierarchy.
        /// </summary>
        /// <param name="headers">The headers.</param>
        public int GetDepth(IReadOnlyCollection<IHeaderElement> headers)
        {
            // Depth is at least 1, even for an empty list.
            int maxDepth = 1;
            foreach (IHeaderElement header in headers)
            {
                int thisDepth = header.Children.Any() ? GetDepth(header.Children) + 1 : 1;
                if (thisDepth > maxDepth)
                {
                    maxDepth = thisDepth;
                }
            }

            return maxDepth;
        }

        /// <summary>
        /// Gets the closed header sheet elements.
        /// </summary>
        /// <param name="sheets">The sheets.</param>
        public List<IClosedHeaderElement> GetClosedHeaderSheetElements(IReadOnlyCollection<IHeaderElement> sheets)
        {
            List<IClosedHeaderElement> closedSheets = new List<IClosedHeaderElement>();
            // Takes the first header at the deepest level, in depth-first order. The result is
            // added only if that header is closed, so the list holds at most one element.
            IHeaderElement firstInDepth = GetFirstInDepth(sheets, GetDepth(sheets));
            if (firstInDepth is IClosedHeaderElement)
            {
                closedSheets.Add(firstInDepth as IClosedHeaderElement);
            }
            return closedSheets;
        }
    }
}
