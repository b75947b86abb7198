/*
 * Flattens header trees into pre-order lists and tests whether a tree holds an open header. The
 * table overload gathers rows, then columns, then sheets, and passes them to the collection
 * overload. That overload expands each header through the single-header overload, which recurses
 * into its children.
 */
namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Helpers
{
    using System.Collections.Generic;
    using Models;

    public class TableStructureHelper
    {
        public IEnumerable<HeaderElement> GetFlatHeadersList(TableStructure tableStructure)
        {
            List<HeaderElement> flatHeaderList = new List<HeaderElement>();
            // The list keeps the table's axis order: rows first, then columns, then sheets.
            flatHeaderList.AddRange(tableStructure.Rows);
            flatHeaderList.AddRange(tableStructure.Columns);
            flatHeaderList.AddRange(tableStructure.Sheets);
            return GetFlatHeadersList(flatHeaderList);
        }

        public IEnumerable<HeaderElement> GetFlatHeadersList(IEnumerable<HeaderElement> headers)
        {
            List<HeaderElement> flatHeaderList = new List<HeaderElement>();
            foreach (HeaderElement header in headers)
            {
                flatHeaderList.AddRange(GetFlatHeadersList(header));
            }
            return flatHeaderList;
        }

        public IEnumerable<HeaderElement> GetFlatHeadersList(HeaderElement header)
        {
            List<HeaderElement> flatHeaderList = new List<HeaderElement>();
            // A header comes before its descendants. A header A with children B and C, where B has
            // child D, gives A, B, D, C.
            flatHeaderList.Add(header);
            if (header.Children.Count > 0)
                flatHeaderList.AddRange(GetFlatHeadersList(header.Children));
            return flatHeaderList;
        }

        public bool HasOpenAxis(IEnumerable<HeaderElement> collection)
        {
            foreach (HeaderElement header in collection)
            {
                // The search is depth-first and returns true at the first OpenHeaderElement found
                // at any depth. An empty collection gives false.
                if (header is OpenHeaderElement) return true;
                if (HasOpenAxis(header.Children)) return true;
            }
            return false;
        }
    }
}
