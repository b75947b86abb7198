/*
 * Lets callers grow and shrink the editable rows, columns and sheets of a TableStructure whose
 * axes are not closed. Adding copies the first root header element with its copy constructor,
 * appends the copy, and then merges the copy's flattened headers into the structure's flat list.
 * Removing goes by index or by element, and is skipped when the first root element is a closed
 * header.
 */
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTK.ViewStructure.Model;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Builder.TableBuilder
{
    public class OpenTableController
    {
        public void AddColumn(ITableStructure tableStructure)
        {
            AddElement((tableStructure as TableStructure).EditableColumns, tableStructure);
        }

        public void AddRow(ITableStructure tableStructure)
        {
            AddElement((tableStructure as TableStructure).EditableRows, tableStructure);
        }

        public void AddSheet(ITableStructure tableStructure)
        {
            AddElement((tableStructure as TableStructure).EditableSheets, tableStructure);
        }

        /// <summary>
        /// RemoveAt throws ArgumentOutOfRangeException for an index outside the list. An empty
        /// Columns list makes First throw InvalidOperationException.
        /// </summary>
        public void RemoveColumn(int index, ITableStructure tableStructure)
        {
            if (!(tableStructure.Columns.First() is IClosedHeaderElement))
            {
                (tableStructure as TableStructure).EditableColumns.RemoveAt(index);
            }
        }

        /// <summary>
        /// List.Remove does nothing when the element is not in the list.
        /// </summary>
        public void RemoveColumn(IHeaderElement rootHeaderElementToRemove, ITableStructure tableStructure)
        {
            if (!(tableStructure.Columns.First() is IClosedHeaderElement))
            {
                (tableStructure as TableStructure).EditableColumns.Remove(rootHeaderElementToRemove as HeaderElement);
            }
        }

        public void RemoveRow(int index, ITableStructure tableStructure)
        {
            if (!(tableStructure.Rows.First() is IClosedHeaderElement))
            {
                (tableStructure as TableStructure).EditableRows.RemoveAt(index);
            }
        }

        public void RemoveRow(IHeaderElement rootHeaderElementToRemove, ITableStructure tableStructure)
        {
            if (!(tableStructure.Rows.First() is IClosedHeaderElement))
            {
                (tableStructure as TableStructure).EditableRows.Remove(rootHeaderElementToRemove as HeaderElement);
            }
        }

        public void RemoveSheet(int index, ITableStructure tableStructure)
        {
            if (!(tableStructure.Sheets.First() is IClosedHeaderElement))
            {
                (tableStructure as TableStructure).EditableSheets.RemoveAt(index);
            }
        }

        private void AddElement(List<HeaderElement> headers, ITableStructure tableStructure)
        {
            // The first root element serves as the template, so its current state is what gets
            // copied.
            var element = headers.First();
            // With a closed first element nothing is added, but the flat-list merge below still
            // runs on the existing last element.
            if (!(element is IClosedHeaderElement))
            {
                HeaderElement newElement = null;

                if (element is ISemiOpenHeaderElement)
                {
                    newElement = new SemiOpenHeaderElement(element as SemiOpenHeaderElement);
                }
                else if (element is OpenHeaderElement)
                {
                    newElement = new OpenHeaderElement(element as OpenHeaderElement);
                }
                else if (element is EnumerationClosedHeaderElement)
                {
                    newElement = new EnumerationClosedHeaderElement(element as EnumerationClosedHeaderElement);
                }

                // Appended at the end, so headers.Last() below is the new element.
                headers.Add(newElement);
            }

            var builder = new TableStructureHelper();
            foreach (var item in builder.GetFlatHeadersList(headers.Last()))
            {
                // The Equals check keeps entries that are already in the flat list from being
                // added twice. It scans the whole list for each flattened item.
                if (!(tableStructure as TableStructure).flatHeaderList.Any(x => x.Equals(item)))
                {
                    (tableStructure as TableStructure).flatHeaderList.Add(item);
                }
            }
        }

        /// <summary>
        /// Walks down the first-child chain. It clears SelectedMember on semi-open elements and
        /// Value on open ones, and stops at the first element of any other kind. It also stops at a
        /// missing child, because "is" is false for null.
        /// </summary>
        private void RemoveValues(IHeaderElement element)
        {
            if (element is SemiOpenHeaderElement)
            {
                (element as SemiOpenHeaderElement).SelectedMember = null;
            }
            else if (element is OpenHeaderElement)
            {
                (element as OpenHeaderElement).Value = null;
            }
            else
            {
                return;
            }

            this.RemoveValues(element.Children.FirstOrDefault());
        }
    }
}
