/*
 * Wraps an ICell, passing through its address, value, data type and database links, and adds view
 * state on top: marks for removal by row or by column, and a validation flag. Each change to this
 * state raises PropertyChanged for "Background", so a bound cell redraws with the brush chosen
 * from these flags.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTP.WPF.Controls.Models
{
	public class CellViewModelExtension : IModelCell
	{
		private ICell _cell;
		public bool isValidationResult;

		public CellViewModelExtension(ICell cell)
		{
			_cell = cell;

			// Wrapping a wrapper keeps its removal marks. The validation flag is not copied and
			// starts false.
			if (cell is CellViewModelExtension)
			{
				CellViewModelExtension cellViewModelExtension = cell as CellViewModelExtension;
				this.removeInColumn = cellViewModelExtension.removeInColumn;
				this.removeInRow = cellViewModelExtension.removeInRow;
			}
		}

		internal bool removeInColumn { get; private set; }

		internal bool removeInRow { get; private set; }

		public void RemoveInColumn()
		{
			this.removeInColumn = true;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Background"));
		}

		public void UndoRemoveInColumn()
		{
			this.removeInColumn = false;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Background"));
		}

		public void RemoveInRow()
		{
			this.removeInRow = true;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Background"));
		}

		public void UndoRemoveInRow()
		{
			this.removeInRow = false;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Background"));
		}

		/// <summary>
		/// True while either mark is set. Undoing the column mark leaves a row mark in place.
		/// </summary>
		public bool ToBeRemoved
		{
			get
			{
				return this.removeInColumn || removeInRow;
			}
		}

		public bool IsValidationResult
		{
			get
			{
				return isValidationResult;
			}
			set
			{
				isValidationResult = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Background"));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public Brush Background
		{
			get
			{
				// Order of priority: shaded gray, then validation pink, then removal light gray. A
				// shaded cell marked for removal still shows gray.
				if (isShaded)
				{
					return Brushes.Gray;
				}
				if (isValidationResult)
				{
					return Brushes.Pink;
				}
				if (this.ToBeRemoved)
				{
					return Brushes.LightGray;
				}
				return Brushes.Transparent;
			}
		}

		public IAddress address => _cell.address;

		public IAddress SheetAddress => _cell.SheetAddress;

		public bool isShaded => _cell.isShaded;

		public object value
		{
			get => _cell.value;
			set => _cell.value = value;
		}

		public DataType dataType => _cell.dataType;

		/// <summary>
		/// The wrapped cell must implement IPK_IDProvider, or this explicit cast throws
		/// InvalidCastException.
		/// </summary>
		public IEnumerable<int> PK_ID => ((IPK_IDProvider)_cell).PK_ID;

		/// <summary>
		/// If the wrapped cell is not a Cell, the 'as' gives null and reading this property throws
		/// NullReferenceException.
		/// </summary>
		public IDDSFactColumn DDSFactColumn
		{
			// Casting chain to avoid changing Interface for Cell
			get => ((_cell as Cell).DDSColumn) as IDDSFactColumn;
		}

		public IDDSRow DDSRow
		{
			// Casting chain to avoid changing Interface for Cell
			get => (_cell as Cell).DDSRow;
		}

		/// <summary>
		/// Joins the codes of the address elements with commas, for example "A,B".
		/// </summary>
		public override string ToString()
		{
			return string.Join(",", _cell.address.Select(address => address.Code));
		}
	}
}
