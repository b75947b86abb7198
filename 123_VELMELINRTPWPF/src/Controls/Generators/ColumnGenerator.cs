using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTK.ViewStructure;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.DPM.DTO;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.SharedEvents;
using log4net;
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace VELMELIN.RTP.WPF.Controls.Generators
{
	/// <summary>
	/// This class generate dataGrid
	/// </summary>
	public class ColumnGenerator
	{
		/// <summary>
		/// Shared accumulator filled by the recursive GetAllLeafInCollection. It must be reset
		/// before each top-level call, or leaves from an earlier grid are repeated.
		/// </summary>
		List<IHeaderElement> leafHeaders = new List<IHeaderElement>();

		/// <summary>
		/// This method clears existing dataGrid columns and add new
		/// </summary>
		/// <param name="gridTable">dataGrid - xaml control</param>
		/// <param name="columnsCollection">Collection of column headers</param>
		/// <returns>List of generated columns</returns>
		public IEnumerable<DataGridTemplateColumn> GenerateDataGrid(DataGrid gridTable, IReadOnlyCollection<IHeaderElement> columnsCollection, ITableManager tableManager, IControlManager controlManager)
		{
			var generatedColumns = new List<DataGridTemplateColumn>();
			gridTable.Columns.Clear(); //Clear the exisisting columns

			IReadOnlyCollection<IHeaderElement> leaves = new List<IHeaderElement>();
			// Reset here because GetAllLeafInCollection only appends and returns this same list.
			leafHeaders = new List<IHeaderElement>(); // Clear the collected leaves 

			leaves = GetAllLeafInCollection(columnsCollection); // Get all the children from the given collection

			Dictionary<IHeaderElement, int> headerCountDictionary = new Dictionary<IHeaderElement, int>();

			HierarchyHelpers hierarchyHelpers = new HierarchyHelpers();

			for (var counter = 0; counter < leaves.Count; counter++)
			{
				var leaf = leaves.ElementAt(counter);

				VELMELIN.RTK.Utilities.Enums.DataType? dataType = new VELMELIN.RTK.Utilities.Enums.DataType?(); // Only columns of open row tables whose cell is not shaded get a data type
				string id = null;

				// For open-row tables the header needs a cell whose address contains this leaf.
				// First throws if no such cell exists.
				if (tableManager.IsOpenRowTable && !tableManager.IsOpenColumnTable)
				{
					var c = tableManager.Cells.First(cell => cell.address.Contains(leaf));
					id = CombineDatabaseIDs(c.address);
					if (!c.isShaded)
					{
						dataType = new VELMELIN.RTK.Utilities.Enums.DataType?(c.dataType);
					}
				}

				List<VELMELIN.RTK.ViewStructure.IMemberElement> members = null;

				if (leaf is IEnumerationClosedHeaderElement)
				{
					var eClosedHeaderElement = leaf as IEnumerationClosedHeaderElement;
					members = hierarchyHelpers.FlattenMemberElementHierarchy(eClosedHeaderElement.Members);
				}

				// The first and last flags tell the header template whether it has neighbours on
				// each side.
				var last = counter == leaves.Count - 1; // Get if the data header is the last column header

				// Count the header name for multiple same columnHeaders names
				if (headerCountDictionary.Any(x => x.Key.Equals(leaf)))
				{
					headerCountDictionary[leaf]++;
				}
				else
				{
					headerCountDictionary.Add(leaf, 1);
				}

				// A leaf that occurs more than once gets its running ordinal, e.g. code "1.2"
				// twice gives "1․2 | 1" and "1․2 | 2". Dots are swapped for "․" because the name
				// also becomes the clipboard binding path, where '.' separates properties.
				if (leaves.Count(x => x.Equals(leaf)) > 1)
					//Check for the same name columns and append with the count
				{
					generatedColumns.Add(GenerateColumn($"{ leaf.Code.Replace(".", "․")} | {headerCountDictionary[leaf]}", id, gridTable, counter == 0, last, tableManager, controlManager, dataType, true,members));
				}
				else
				{
					generatedColumns.Add(GenerateColumn(leaf.Code.Replace(".", "․"), id, gridTable, counter == 0, last, tableManager, controlManager, dataType, true,members));
				}
			}

			return generatedColumns;
		}

		/// <summary>
		/// This method gets the leaf headers
		/// </summary>
		/// <param name="treeNodeCollection">Collection of column headers</param>
		/// <returns>All the column leaf headers (column headers without any children)</returns>
		public IReadOnlyCollection<IHeaderElement> GetAllLeafInCollection(IReadOnlyCollection<IHeaderElement> treeNodeCollection)
		{
			if (treeNodeCollection != null)
			{

				foreach (var dataHeader in treeNodeCollection)
				{
					var headerFound = false;

					// If the header is a closed header & is not abstract, take as a leaf column header in grid
					if (dataHeader is IClosedHeaderElement && !(dataHeader as IClosedHeaderElement).IsAbstractHeader)
					{
						leafHeaders.Add(dataHeader);
						headerFound = true;
					}

					//Header without any children
					if (dataHeader.Children.Count == 0 && !headerFound)
					{
						leafHeaders.Add(dataHeader);
					}
					//Header with children
					else if (dataHeader.Children.Count > 0)
					{
						GetAllLeafInCollection(dataHeader.Children); // This would return all the children of the corresponding headers to be used in a grid
					}
				}
			}
			return leafHeaders;
		}

		/// <summary>
		/// This method generate the datagrid column
		/// </summary>
		/// <param name="columnName">Data header model</param>
		/// <param name="dataType">Cell data type</param>
		/// <param name="gridTable">dataGrid Xaml</param>
		/// <param name="first">Check whether the data header is the first column header</param>
		/// <param name="last">Check whether the data header is the last column header</param>
		/// <returns>DataGridTemplateColumn</returns>
		public DataGridTemplateColumn GenerateColumn(string
	columnName, string dbID, DataGrid gridTable, bool first, bool last, ITableManager tableManager, IControlManager controlManager, VELMELIN.RTK.Utilities.Enums.DataType? dataType, bool forTableGenerator, List<IMemberElement> memberElements)
		{
			var column = new DataGridTemplateColumn(); //It is a column with templates

			column.ClipboardContentBinding = new Binding(columnName);

			column.HeaderStyle = new Style
			{
				Setters =
				{
					new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, .75, 1))
					,new Setter(Control.BorderBrushProperty, Brushes.Black)
					,new Setter(Control.BackgroundProperty, Brushes.WhiteSmoke)
					,new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch)
					,new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Stretch),
				}
			};

			var dataGridHeaderHelper = new DataGridHeaderHelper();

			column.Header = columnName;

			// Only headers with a data type get the template with a context menu. The others get
			// the plain one.
			if (dataType != null)
			{
				column.HeaderTemplate = dataGridHeaderHelper.GetHeadersTemplate(columnName, dbID,
					left: !first,
					right: !last,
					dataType: dataType.Value, 
					tableManager: tableManager, 
					controlManager: controlManager,
					memberElements: memberElements);
			}
			else
			{
				column.HeaderTemplate = dataGridHeaderHelper.GetHeadersTemplateNoContextMenu(columnName,
					left: !first,
					right: !last);
			}


			column.Width = 100; //Set the width

			column.CellTemplateSelector = new DataGridCellTemplateSelector(); //Set the TemplateSelector

			column.CellEditingTemplateSelector = new DataGridCellEditTemplateSelector(tableManager.Key, gridTable);

			gridTable.Columns.Add(column); //Add the column to the dataGrid

			return column;
		}

		/// <summary>
		/// Creates unique string by merging all IIDs of a collection together as one string
		/// Used to identify neighbouring pastes to create batch paste for them
		/// </summary>
		/// <param name="cellAddress">collection of headers</param>
		/// <returns>appened string</returns>
		private string CombineDatabaseIDs(IEnumerable<IHeaderElement> cellAddress)
		{
			var databaseIds = cellAddress
				.Where(e => e is IClosedHeaderElement)
				.Select(x => x.DatabaseID)
				.OrderBy(x => x);

			return string.Join("_", databaseIds);
		}
	}
}
