/*
 * Extension helpers that walk header chains of an ITableStructure: each top-level header is
 * followed through its first child only, stopping at null or at the first closed element.
 * AllContextFilled checks columns then rows for unselected semi-open members, OpenRowInEdit finds
 * an editing element on a row chain, and SetSheetHeadersFromCurrentSheets copies selections and
 * values from an address onto the first sheet chain.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Extensions
{
    /// <summary>
    /// Extension methods for ITableStructure.
    /// </summary>
    public static class TableStructureExtensions
    {
        /// <summary>
        /// Determines if all the context elements of the data structure are filled.
        /// </summary>
        /// <param name="tableStructure">The structure to check.</param>
        /// <returns>True if all the context elements are filled, otherwise false.</returns>
        public static bool AllContextFilled(this ITableStructure tableStructure)
        {
            // Short-circuits, so rows are checked only when every column chain passes; an empty
            // collection counts as filled.
            return tableStructure.Columns.AllFilled()
                && tableStructure.Rows.AllFilled();
        }

        /// <summary>
        /// Determines if any row is in edit.
        /// </summary>
        /// <param name="tableStructure">The table structure to check.</param>
        /// <returns>True if any row in edit, otherwise false.</returns>
        public static bool OpenRowInEdit(this ITableStructure tableStructure)
        {
            // Elements that are neither closed nor editing providers are stepped over without
            // ending the walk.
            foreach (IHeaderElement row in tableStructure.Rows)
            {
                IHeaderElement element = row;

                while (element != null)
                {
                    if (element is IClosedHeaderElement)
                    {
                        break;
                    }
                    else if (element is IEditingPropertiesProvider
                        && (element as IEditingPropertiesProvider).InEdit)
                    {
                        return true;
                    }

                    element = element.Children.FirstOrDefault();
                }
            }

            return false;
        }

        public static void SetSheetHeadersFromCurrentSheets(this ITableStructure tableStructure, IAddress currentSheets)
        {
            var tableStructureHeader = tableStructure.Sheets.FirstOrDefault();
            // Keys are copies with their selection or value reset to default, while the lookup
            // below uses the structure's own headers, so matching rests on the header types'
            // Equals and GetHashCode; Add throws if two copies compare equal.
            var dictionaryCurrentSheets = new Dictionary<IHeaderElement, IHeaderElement>();

            foreach (var sheet in currentSheets)
            {
                if (sheet is ISemiOpenHeaderElement)
                {
                    var semiOpenHeaderElement = (sheet as ISemiOpenHeaderElement).Copy();
                    semiOpenHeaderElement.SelectedMember = default;
                    dictionaryCurrentSheets.Add(semiOpenHeaderElement, sheet);
                }
                else if (sheet is IOpenHeaderElement)
                {
                    var openHeaderElement = (sheet as IOpenHeaderElement).Copy();
                    openHeaderElement.Value = default;
                    dictionaryCurrentSheets.Add(openHeaderElement, sheet);
                }
            }

            // Only the chain under the first sheet header is written; with no sheets nothing
            // changes.
            while (tableStructureHeader != null && tableStructureHeader is not IClosedHeaderElement)
            {
                // The indexer throws KeyNotFoundException when a non-closed header has no matching
                // entry, so currentSheets must cover every open and semi-open header on that
                // chain.
                var currentSheet = dictionaryCurrentSheets[tableStructureHeader];

                if (tableStructureHeader is ISemiOpenHeaderElement)
                {
                    var currentSemiOpenSheet = currentSheet as ISemiOpenHeaderElement;
                    (tableStructureHeader as ISemiOpenHeaderElement).SelectedMember = currentSemiOpenSheet.SelectedMember;
                }
                else if (tableStructureHeader is IOpenHeaderElement)
                {
                    var currentOpenSheet = currentSheet as IOpenHeaderElement;
                    (tableStructureHeader as IOpenHeaderElement).Value = currentOpenSheet.Value;
                }

                tableStructureHeader = tableStructureHeader.Children.FirstOrDefault();
            }
        }

        private static bool AllFilled(this IReadOnlyCollection<IHeaderElement> collection)
        {
            foreach (var row in collection)
            {
                IHeaderElement element = row;

                while (element != null)
                {
                    if (element is IClosedHeaderElement)
                    {
                        break;
                    }
                    else if (element is ISemiOpenHeaderElement)
                    {
                        var semiOpenElement = element as ISemiOpenHeaderElement;
                        // Open elements are never checked here, so an empty open value still
                        // counts as filled. Example: semi-open with a selection, then semi-open
                        // with none and not marked to remove, then closed, returns false at the
                        // second element.
                        if (semiOpenElement.SelectedMember == null && !semiOpenElement.IsMarkedToRemove)
                        {

                            return false;
                        }
                    }

                    element = element.Children.FirstOrDefault();
                }
            }

            return true;
        }
    }
}
