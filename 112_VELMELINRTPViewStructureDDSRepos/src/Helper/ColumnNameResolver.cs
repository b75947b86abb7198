/*
 * Derives DDS column names from header element database IDs. A single element gives its ID as
 * text. A set gives the IDs of its closed elements only, sorted and joined by underscores.
 */
using VELMELIN.RTK.ViewStructure;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    public class ColumnNameResolver
    {
        public string ResolveColumnName(IHeaderElement headerElement)
        {
            return headerElement.DatabaseID.ToString();
        }

        /// <summary>
        /// Sorting makes the name independent of element order. For example, closed IDs 7 and 3
        /// plus an open ID 5 give "3_7".
        /// </summary>
        public string ResolveColumnName(IEnumerable<IHeaderElement> headerElements)
        {                   
            var closedHeaderElements = headerElements.Where(x => x is IClosedHeaderElement);

            var databaseIds = closedHeaderElements
                .Select(x => x.DatabaseID)
                .OrderBy(x => x);

            return string.Join("_", databaseIds);
        }
    }
}
