/*
 * Records links between data rows or a data column and a view header element, by casting the
 * header to HeaderElement and editing its DDSRows list or its DDSColumn property.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.TableBuilder
{
    public class DDSTableControler
    {
        public void SetDDSRowBinding(IDDSRow ddsRow, IHeaderElement headerElement)
        {
            (headerElement as HeaderElement).DDSRows.Add(ddsRow);
        }

        public void UnbindDDSRow(IDDSRow ddsRow, IHeaderElement headerElement)
        {
            (headerElement as HeaderElement).DDSRows.Remove(ddsRow);
        }

        /// <summary>
        /// Each call replaces any earlier column, while row bindings pile up in a list.
        /// </summary>
        public void SetDDSColumnBinding(IDDSColumn ddsColumn, IHeaderElement headerElement)
        {
            (headerElement as HeaderElement).DDSColumn = ddsColumn;
        }
    }
}
