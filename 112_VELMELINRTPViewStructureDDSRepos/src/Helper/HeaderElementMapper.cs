/*
 * Binds a header element to a DDS row. Semi-open and open elements are also bound to the DDS
 * column named after their database ID. Closed elements get only the row binding. Any other kind
 * throws NotImplementedException, and the row binding set just before the throw stays in place.
 * UnmapHeaderElement removes only the row binding.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using System;
using System.Linq;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    public class HeaderElementMapper
    {
        public void MapHeaderElement(IHeaderElement headerElement, IDDSRow ddsRow, IDDSStructure ddsStructure)
        {
            var tableController = new DDSTableControler();

            tableController.SetDDSRowBinding(ddsRow, headerElement);

            if (headerElement is ISemiOpenHeaderElement
                || headerElement is IOpenHeaderElement)
            {
                var ddsColumn = GetDDSColumn(ddsStructure, headerElement);

                tableController.SetDDSColumnBinding(ddsColumn, headerElement);

                return;
            }
            else if (headerElement is IClosedHeaderElement) return;

            throw new NotImplementedException();
        }

        public void UnmapHeaderElement(IHeaderElement headerElement, IDDSRow ddsRow)
        {
            var tableController = new DDSTableControler();
            tableController.UnbindDDSRow(ddsRow, headerElement);
        }

        private IDDSColumn GetDDSColumn(IDDSStructure ddsStructure, IHeaderElement headerElement)
        {
            var columnName = new ColumnNameResolver().ResolveColumnName(headerElement);

            // Single throws when no column, or more than one column, has the name.
            return ddsStructure.Columns.Single(x => x.ColumnName == columnName);
        }
    }
}
