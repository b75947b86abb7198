/*
 * Groups the open-axis values found in a set of addresses and turns the Z-axis combo box
 * selections into header elements, or writes those selections back onto a header chain.
 * GetOpenValues keys the values by header Code and stores each in its edit form. GetSelectedItems
 * and SetHeadersFromCombos both read the combos in list order. Each open or semi-open combo fills
 * the next level of a header chain, and the code moves down that chain by always following the
 * first child. Other kinds of combo are taken directly from the selected ComboBoxItem.
 */
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using log4net;
using VELMELIN.RTK.ViewStructure.Model;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using System.Windows;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;

namespace VELMELIN.RTP.WPF.Controls.Generators
{
	/// <summary>
	/// Methods used in the generation of the Sheets
	/// </summary>
	class SheetsGeneratorHelpers
	{
		private ILog logger = LogManager.GetLogger(typeof(SheetsGeneratorHelpers));
		private DataTypeValidator dataValidator = new DataTypeValidator();

		/// <summary>
		/// Method to get open axes column for the sheet grid
		/// </summary>
		/// <param name="allContexts"></param>
		/// <returns></returns>
		internal Dictionary<string, List<string>> GetOpenValues(IEnumerable<IAddress> allContexts)
		{
			// Maps each open header Code to its distinct converted values, in the order they are
			// first seen. For example, two addresses that both hold code X with value 5 give X →
			// ["5"] only if ConvertToEdit returns "5".
			var openAxesColumnsToUpdate = new Dictionary<string, List<string>>();

			foreach (var address in allContexts)
			{
				var openAxesInStructure = address.Where(e => e is IOpenHeaderElement);
				foreach (var openAxis in openAxesInStructure)
				{
					var typedOpenAxes = openAxis as IOpenHeaderElement;

					//If the code is not in the in the dictionary, add it
					if (!openAxesColumnsToUpdate.ContainsKey(typedOpenAxes.Code))
					{
						openAxesColumnsToUpdate[typedOpenAxes.Code] = new List<string>();
					}

					// A null result from the conversion is skipped below, so a code can end up
					// with an empty list.
					dataValidator.ConvertToEdit(typedOpenAxes.Value, typedOpenAxes.DimensionDataType, out string result);

					if (result != null && !(openAxesColumnsToUpdate[typedOpenAxes.Code].Contains(result)))
					{
						openAxesColumnsToUpdate[typedOpenAxes.Code].Add(result);
					}
				}
			}

			logger.Debug("Fetched open axes values from table structure");

			return openAxesColumnsToUpdate;
		}

		/// <summary>
		/// Method to get selected context for Z-axis
		/// </summary>
		/// <param name="allCombos"></param>
		/// <returns></returns>
		internal List<IHeaderElement> GetSelectedItems(List<HeaderElementComboBox> allCombos)
		{
			var selectedItems = new List<IHeaderElement>();
			var controller = new OpenTableController();
			IHeaderElement rootOfStructure = null;

			foreach (var element in allCombos)
			{
				if (element.HeaderElement is IOpenHeaderElement)
				{
					IOpenHeaderElement openAdditions = (IOpenHeaderElement)element.HeaderElement;

					// The copy is taken only from the first open or semi-open combo. Later combos
					// write into the copy's first child, so the n-th such combo fills the n-th
					// level of the copied chain, not the combo's own element.
					if (rootOfStructure == null)
					{
						rootOfStructure = openAdditions.Copy();
					}

					IOpenHeaderElement root = rootOfStructure as IOpenHeaderElement;

					// The combo's displayed text is turned back into a typed value, using the data
					// type of the combo's own header element.
					root.Value = dataValidator.ConvertBack(element.SelectedItem.ToString(), openAdditions.DimensionDataType);

					// The node added here is a node of the copied chain, not the element bound to
					// the combo.
					selectedItems.Add(root);

					// When the current node has no children, this becomes null. The next open or
					// semi-open combo then starts a new copy from its own element.
					rootOfStructure = rootOfStructure.Children.FirstOrDefault();
				}
				else if (element.HeaderElement is ISemiOpenHeaderElement)
				{
					ISemiOpenHeaderElement semiOpenAdditions = (ISemiOpenHeaderElement)element.HeaderElement;

					if (rootOfStructure == null)
					{
						rootOfStructure = semiOpenAdditions.Copy();
					}

					ISemiOpenHeaderElement root = rootOfStructure as ISemiOpenHeaderElement;

					root.SelectedMember = element.SelectedItem as IMemberElement;

					selectedItems.Add(root);

					rootOfStructure = rootOfStructure.Children.FirstOrDefault();

				}
				else
				{
					// Here the selected item is expected to be a ComboBoxItem whose Content is the
					// header. That header is added as it is, without a copy, and the chain
					// position does not advance.
					var comboBoxItem = element.SelectedItem as ComboBoxItem;
					selectedItems.Add((comboBoxItem).Content as IHeaderElement);
				}
			}

			logger.Debug("Collected selected Z axis context values");

			return selectedItems;
		}

		/// <summary>
		/// Elements are equal only when their Code and runtime type match. Semi-open elements then
		/// compare their selected members, open elements compare their Value, and any other element
		/// needs the very same instance, because == on interface types compares references.
		/// </summary>
		private bool HelperEquals(IHeaderElement a, IHeaderElement b)
		{
			if (a.Code != b.Code || a.GetType() != b.GetType())
			{
				return false;
			}

			if (a is ISemiOpenHeaderElement)
			{
				return (a as ISemiOpenHeaderElement).SelectedMember.Equals((b as ISemiOpenHeaderElement).SelectedMember);
			}
			else if (a is IOpenHeaderElement)
			{
				return (a as IOpenHeaderElement).Value == (b as IOpenHeaderElement).Value;
			}
			else
			{
				return a == b;
			}
		}

		/// <summary>
		/// Walks down from element one level per combo, by first child, and assigns each combo's
		/// selection to that level. Each combo is then pointed at that level's element.
		/// </summary>
		internal void SetHeadersFromCombos(List<HeaderElementComboBox> allCombos, IHeaderElement element)
		{
			foreach (var combo in allCombos)
			{
				if (element is ISemiOpenHeaderElement)
				{
					(element as ISemiOpenHeaderElement).SelectedMember = (IMemberElement)combo.SelectedItem;
					combo.HeaderElement = element;
				}
				else if (element is IOpenHeaderElement)
				{
					IOpenHeaderElement openHeader = element as IOpenHeaderElement;
					openHeader.Value = dataValidator.ConvertBack(combo.SelectedItem.ToString(), openHeader.DimensionDataType);
					combo.HeaderElement = element;
				}
				else if (element is IClosedHeaderElement)
				{
					// A closed element ends the walk at once, so the debug message below is not
					// logged.
					return;
				}

				// On a leaf, element stays the same, so any remaining combos keep writing to that
				// same leaf.
				if (element.Children.Any())
				{
					element = element.Children.First();
				}
			}

			logger.Debug("Updated values for newly added Z axis headers");
		}
	}
}
