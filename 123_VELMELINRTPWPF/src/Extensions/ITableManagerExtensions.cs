using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.WPF.Extensions
{
    /// <summary>
    /// Extension methods for ITableManager.
    /// </summary>
    public static class ITableManagerExtensions
    {
        /// <summary>
        /// Determines if all the context elements of the data structure are filled.
        /// </summary>
        /// <param name="tableManager">The table manager to check.</param>
        /// <returns>True if all the context elements are filled, otherwise false.</returns>
        public static bool AllContextFilled(this ITableManager tableManager)
        {
            // A table without open headers has no context to fill, so it always counts as filled.
            if (!tableManager.IsOpenTable)
            {
                return true;
            }

            if (!tableManager.IsContextTable)
            {
                // Without sheet contexts only the current structure is checked once.
                return tableManager.TableStructure.AllContextFilled();
            }

            // The helper is swapped per sheet below, so the original is kept to restore
            // afterwards.
            var sheetContextHelper = tableManager.SheetContextHelper;

            try
            {
                foreach (var sheetContext in tableManager.GetAllSheetContext())
                {
                    // Each sheet context is checked by installing its own helper, so the structure
                    // reflects that sheet's header selections.
                    tableManager.SheetContextHelper = new VELMELIN.RTP.WPF.Helpers.SheetContextHelper(sheetContext);

                    if (!tableManager.TableStructure.AllContextFilled())
                    {
                        return false;
                    }
                }

                return true;
            }
            finally
            {
                // Restores the caller's helper on every exit path, including the early false and
                // any exception.
                tableManager.SheetContextHelper = sheetContextHelper;
            }
        }

        /// <summary>
        /// Clears the validation items associated to a validation result from the tableManager,
        /// ignoring if they are from a warning or error.
        /// </summary>
        /// <param name="tableManager">Table.</param>
        public static void ClearValidationResultPresentation(this ITableManager tableManager)
        {
            tableManager.ClearRowValuesIncorrect();
            tableManager.ClearCellsValidationResult();
        }

        private static void ClearRowValuesIncorrect(this ITableManager tableManager)
        {
            foreach (IHeaderElement row in tableManager.TableStructure.Rows)
            {
                IHeaderElement element = row;

                // Walks only the first-child chain of each row; closed elements end the chain
                // because they carry no editable value.
                while (element is not null and not IClosedHeaderElement)
                {
                    (element as IEditingPropertiesProvider).ValueIncorrect = false;
                    element = element.Children.FirstOrDefault();
                }
            }
        }

        private static void ClearCellsValidationResult(this ITableManager tableManager)
        {
            foreach (ICell currentCell in tableManager.Cells)
            {
                ((CellViewModelExtension)currentCell).IsValidationResult = false;
            }
        }

        /// <summary>
        /// Determines whether the specified header element is duplicated.
        /// </summary>
        /// <param name="tableManager">The table manager.</param>
        /// <param name="element">The element.</param>
        /// <returns>True if the header element is duplicated.</returns>
        public static bool IsContextDuplicated(this ITableManager tableManager, IHeaderElement element)
        {
            // The key set covers the element, its ancestors, its first-child descendants and the
            // current sheet headers.
            var contextValues = GetContextElementsValuesWithSheetValues(element, tableManager.SheetContextHelper?.CurrentSheets);
            // By default one stored row may match the context; a second match means a duplicate.
            var equalContextsAllowed = 1;

            // When both rows and columns are open, each row context legitimately appears once per
            // column and vice versa, so the allowance is the count of the crossing headers. For
            // example, with 4 columns a row context may match 4 stored rows before it is reported.
            if (tableManager.IsOpenRowTable && tableManager.IsOpenColumnTable)
            {
                if (element.Orientation == HeaderOrientation.ROWS)
                {
                    equalContextsAllowed = tableManager.TableStructure.Columns.Count;
                }
                else
                {
                    equalContextsAllowed = tableManager.TableStructure.Rows.Count;
                }
            }

            var coincidences = tableManager.CRTRepository.UnderlyingRepository.Rows.Count(r => CompareDDSRowWithContextValues(r, contextValues));

            if (coincidences > equalContextsAllowed)
            {
                return true;
            }

            return false;
        }

        private static bool CompareDDSRowWithContextValues(IDDSRow row, Dictionary<string, dynamic> values)
        {
            foreach (var value in values)
            {
                // Compared through dynamic, so the result depends on the runtime types of both
                // values; a null on either side only equals null.
                if (row[value.Key] != value.Value)
                {
                    return false;
                }
            }

            return true;
        }

        private static Dictionary<string, dynamic> GetContextElementsValuesWithSheetValues(IHeaderElement element, IEnumerable<IHeaderElement> sheetElements)
        {
            var values = new Dictionary<string, dynamic>();
            IHeaderElement parent = element;

            // Keys are database IDs as strings; an ID met twice along the chains makes Add throw.
            values.Add(element.DatabaseID.ToString(), GetContextElementValue(element));

            while (parent.Parent != null)
            {
                parent = parent.Parent as IHeaderElement;

                values.Add(parent.DatabaseID.ToString(), GetContextElementValue(parent));
            }

            parent = element;

            while (parent.Children.Any())
            {
                parent = parent.Children.First();

                // Closed descendants are skipped because they have no context value, unlike
                // ancestors, which are all added.
                if (parent is not IClosedHeaderElement)
                {
                    values.Add(parent.DatabaseID.ToString(), GetContextElementValue(parent));
                }
            }

            if (sheetElements is not null)
            {
                foreach (var sheetElement in sheetElements.Where(e => e is not IClosedHeaderElement))
                {
                    values.Add(sheetElement.DatabaseID.ToString(), GetContextElementValue(sheetElement));
                }
            }

            return values;
        }

        private static dynamic GetContextElementValue(IHeaderElement element)
        {
            if (element is IOpenHeaderElement)
            {
                return (element as IOpenHeaderElement).Value;
            }

            // Any element that is not open is treated as semi-open; a missing selection yields a
            // null value.
            var selectedMember = (element as ISemiOpenHeaderElement).SelectedMember;
            return selectedMember?.DatabaseID;
        }

        /// <summary>
        /// Determines whether this instance can add/remove a row.
        /// </summary>
        /// <param name="tableManager">The table manager.</param>
        /// <returns>True if the current table manager can add/remove a row.</returns>
        public static bool CanAddRemoveRow(this ITableManager tableManager)
        {
            // Context tables need a sheet helper before rows can change, since duplicates are
            // checked against the current sheets.
            return tableManager.IsOpenRowTable && (!tableManager.IsContextTable || tableManager.SheetContextHelper != null);
        }

        /// <summary>
        /// Determines whether this instance can add/remove a column.
        /// </summary>
        /// <param name="tableManager">The table manager.</param>
        /// <returns>True if the current table manager can add/remove a column.</returns>
        public static bool CanAddRemoveColumn(this ITableManager tableManager)
        {
            return tableManager.IsOpenColumnTable && (!tableManager.IsContextTable || tableManager.SheetContextHelper != null);
        }

        /// <summary>
        /// Determines whether this instance can remove a sheet.
        /// </summary>
        /// <param name="tableManager">The table manager.</param>
        /// <returns>True if the current table manager can remove a sheet.</returns>
        public static bool CanRemoveSheet(this ITableManager tableManager)
        {
            return tableManager.SheetContextHelper != null;
        }
    }
}
