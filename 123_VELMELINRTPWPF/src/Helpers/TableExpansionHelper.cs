using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Helpers
{
    /// <summary>
    /// Gives a row or column just added to an open table (OpenTableController) its storage: a new
    /// DDS row per crossing, bound to the open and semi-open headers as 112's TableExpander binds
    /// stored rows, and carrying the current sheet's values.
    /// </summary>
    public class TableExpansionHelper
    {
        public void SetDDSForLastElementAdded(ITableManager tableManager, HeaderOrientation orientation)
        {
            var tableStructure = tableManager.TableStructure;
            var newElement = orientation == HeaderOrientation.ROWS ? tableStructure.Rows.Last() : tableStructure.Columns.Last();

            // With both axes open, the new element crosses every element of the other axis, and
            // each crossing is a row of its own.
            var crossingElements = new List<IHeaderElement> { null };
            if (tableManager.IsOpenRowTable && tableManager.IsOpenColumnTable)
            {
                crossingElements = (orientation == HeaderOrientation.ROWS ? tableStructure.Columns : tableStructure.Rows).ToList();
            }

            var repository = tableManager.CRTRepository.UnderlyingRepository;
            foreach (var crossingElement in crossingElements)
            {
                var ddsRow = repository.CreateNewRow();
                repository.AddRow(ddsRow);

                Map(newElement, ddsRow, tableManager);
                if (crossingElement != null)
                {
                    Map(crossingElement, ddsRow, tableManager);
                }

                SetSheetValues(tableStructure, ddsRow, tableManager);
            }
        }

        private void Map(IHeaderElement element, IDDSRow ddsRow, ITableManager tableManager)
        {
            var mapper = new HeaderElementMapper();

            // Closed parts were copied from the template and are not bound to rows.
            foreach (var header in new TableStructureHelper().GetFlatHeadersList(element).Where(e => e is not IClosedHeaderElement))
            {
                mapper.MapHeaderElement(header, ddsRow, tableManager.DDSStructure);
            }
        }

        private void SetSheetValues(ITableStructure tableStructure, IDDSRow ddsRow, ITableManager tableManager)
        {
            var mapper = new HeaderElementMapper();

            // Setting the value again after binding writes it into every bound row, the new one
            // included.
            foreach (var sheet in tableStructure.FlatHeaderList.Where(e => e.Orientation == HeaderOrientation.SHEETS && e is not IClosedHeaderElement))
            {
                if (sheet is ISemiOpenHeaderElement semiOpenSheet)
                {
                    var member = semiOpenSheet.SelectedMember;
                    mapper.MapHeaderElement(sheet, ddsRow, tableManager.DDSStructure);
                    semiOpenSheet.SelectedMember = member;
                }
                else if (sheet is IOpenHeaderElement openSheet)
                {
                    var value = openSheet.Value;
                    mapper.MapHeaderElement(sheet, ddsRow, tableManager.DDSStructure);
                    openSheet.Value = value;
                }
            }
        }
    }
}
