/*
 * Walks the row, column and sheet header trees of a table structure. Flattening collects every
 * header depth-first, with each parent before its children, and the three GetFlatHeadersList
 * overloads call each other recursively. HasOpenAxis searches the header trees for an
 * IOpenHeaderElement and stops at the first one found.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ViewStructure.Helpers
{
    public class TableStructureHelper
    {
        public IEnumerable<IHeaderElement> GetFlatHeadersList(ITableStructure tableStructure)
        {
            var allHeaders = new List<IHeaderElement>();
            // The order of these three calls fixes the order of the flattened output: all row
            // headers, then columns, then sheets.
            allHeaders.AddRange(tableStructure.Rows);
            allHeaders.AddRange(tableStructure.Columns);
            allHeaders.AddRange(tableStructure.Sheets);

            return this.GetFlatHeadersList(allHeaders);
        }

        public IEnumerable<IHeaderElement> GetFlatHeadersList(IReadOnlyCollection<IHeaderElement> headers)
        {
            var allHeaders = new List<IHeaderElement>();
            foreach (var rootHeader in headers)
            {
                allHeaders.AddRange(this.GetFlatHeadersList(rootHeader));
            }

            return allHeaders;
        }

        public IEnumerable<IHeaderElement> GetFlatHeadersList(IHeaderElement header)
        {
            var allHeaders = new List<IHeaderElement>();

            // The header itself goes in before its subtree, so a parent always precedes its
            // children in the result.
            allHeaders.Add(header);

            if (header.Children.Count > 0)
            {
                allHeaders.AddRange(this.GetFlatHeadersList(header.Children));
            }

            return allHeaders;
        }

        /// <summary>
        /// Only column, row and sheet orientations are checked; any other orientation is never open.
        /// </summary>
        public bool HasOpenAxis(HeaderOrientation orientation, ITableStructure tableStructure)
        {
            switch (orientation)
            {
                case HeaderOrientation.COLUMNS:
                    return this.HasOpenAxis(tableStructure.Columns);

                case HeaderOrientation.ROWS:
                    return this.HasOpenAxis(tableStructure.Rows);

                case HeaderOrientation.SHEETS:
                    return this.HasOpenAxis(tableStructure.Sheets);

                default:
                    return false;
            }
        }

        public bool HasOpenAxis(IEnumerable<IHeaderElement> collection)
        {
            foreach (var header in collection)
            {
                // An open header anywhere in a subtree counts. A match at the top level returns
                // without looking at its children; otherwise the search recurses depth-first into
                // them.
                if (header is IOpenHeaderElement)
                {
                    return true;
                }

                if (this.HasOpenAxis(header.Children))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
