/*
 * Represents one table cell identified by an address of header elements, whose value is stored in
 * a DDS row found from that address, in the column set through DDSColumn. Reads and writes of
 * value go through the lazily resolved DDSRow. A written value that fails the type check clears
 * the row field and is kept aside in _incorrectValue, which reads then return. The data type comes
 * from the address headers, and the hash built from value, address and data type stays cached
 * until the value is set or the address reports a change.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities;
using VELMELIN.RTK.Utilities.Converters;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ViewStructure.Model
{
	public class Cell : ICell
    {
        #region Variables

        private int? _hashCode;
		private object _incorrectValue;

        private Address sheetAddress;
		private IDDSRow _ddsRow;

        #endregion Variables

        #region Constructors

        public Cell()
        {
            address = new Address(new List<IHeaderElement>().AsReadOnly());
            isShaded = false;

            _ddsRow = null;
            _hashCode = null;

            ((INotifyPropertyChanged)address).PropertyChanged += Address_PropertyChanged;
        }

        /// <summary>
        /// Address raises PropertyChanged whenever one of its watched header elements changes, so
        /// the cached hash is dropped and rebuilt on the next GetHashCode.
        /// </summary>
        private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _hashCode = null;
        }

        public Cell(Cell cell) : this()
        {
            // The address object is shared, not copied, so header changes affect both cells and
            // both clear their hash; the empty address created by this() is replaced.
            address = cell.address;
            ((INotifyPropertyChanged)address).PropertyChanged += Address_PropertyChanged;
            isShaded = cell.isShaded;
            // The value lives in the DDS row the shared address leads to, so the copy takes the
            // column and any value kept aside instead of writing the row again.
            DDSColumn = cell.DDSColumn;
            _incorrectValue = cell._incorrectValue;
        }

        #endregion Constructors

        #region ICell

        public IAddress address { get; protected internal set; }

        public IAddress SheetAddress
        {
            get
            {
                if (sheetAddress == null)
                {
                    // Built once from the SHEETS headers, keeping their address order, and cached
                    // on first read.
                    sheetAddress = new Address(address.Where(x => x.Orientation == HeaderOrientation.SHEETS).ToList());
                }

                return sheetAddress;
            }
        }

        public bool isShaded { get; protected internal set; }

        public object value
        {
            get
            {
                // Without a row or a column there is nothing to read, so the value is null.
                if (DDSRow == null || DDSColumn == null) return null;

                var rowValue = DDSRow[DDSColumn.ColumnName];

                if (rowValue == null)
                {
					// if value is incorrect (wrong type override for instance), return it
					return _incorrectValue != null ? _incorrectValue : null;
				}

                if (DDSColumn.DataType == DataType.ENUMERATION)
                {
                    // For enumeration columns the stored value must match exactly one possible
                    // member by ID, and that ID is returned: a stored "3" converts to 3 and yields
                    // member 3's ID as an int. No match, or several matches, makes Single throw.
                    return (DDSColumn as IDDSEnumerationFactColumn).PossibleMembers.Single(x => x.ID == Convert.ToInt32(rowValue)).ID;
                }

                return rowValue;
            }

            set
            {
                // The setter reads DDSColumn and DDSRow directly, so both must resolve before a
                // value is written; enumeration values are stored as the matching member's ID.
                if (DDSColumn.DataType == DataType.ENUMERATION && value != null)
                {
                    DDSRow[DDSColumn.ColumnName] = (DDSColumn as IDDSEnumerationFactColumn).PossibleMembers.Single(x => x.ID == Convert.ToInt32(value)).ID;
                }
                else
                {
					if (ValidateType(ref value))
					{
						var valueConverter = new DDSValueConverter();
						// Values that pass ValidateType are converted to the cell's data type
						// before storage, and any value kept aside from an earlier failed write is
						// discarded.
						DDSRow[DDSColumn.ColumnName] = valueConverter.Convert(value, dataType);
						_incorrectValue = null;
					}
					else
					{
						DDSRow[DDSColumn.ColumnName] = null;

						// value is incorrect (other type than expected), override and put it in temporary storage instead of ddsrow
						_incorrectValue = value;
					}
				}

                // Both branches change what value returns, so the cached hash is cleared after
                // either one.
                _hashCode = null;
            }
        }

        public DataType dataType
        {
            get
            {
                // The data type comes from the first header, in address order, that inherits one.
                // The result is NaN when no header does.
                foreach (IHeaderElement header in address)
                {
                    if (header.InheritedFactDataType.HasValue)
                    {
                        return header.InheritedFactDataType.Value;
                    }
                }

                return DataType.NaN;
            }
            // The setter is empty, so assigning dataType has no effect; the value is always read
            // from the headers.
            private set { }
        }

        public IDDSRow DDSRow
        {
            get
            {
                // Resolved once and cached. Only non-closed ROWS and COLUMNS headers contribute
                // DDS rows. When both sides do, their row IDs must share exactly one ID, else
                // Single throws: row IDs {4, 9} and column IDs {9, 12} give row 9. With one side
                // only, its first row is used; with neither, the first address header must hold
                // exactly one DDS row.
                if (_ddsRow == null)
                {
                    var axisPositionPureRows = address.Where(e => e.Orientation == HeaderOrientation.ROWS && !(e is IClosedHeaderElement))
                        .SelectMany(e => (e as HeaderElement).DDSRows);
                    var dataRowKeyIDs = axisPositionPureRows.Select(r => r.ID).Distinct();

                    var axisPositionPureCols = address.Where(e => e.Orientation == HeaderOrientation.COLUMNS && !(e is IClosedHeaderElement))
                        .SelectMany(e => (e as HeaderElement).DDSRows);
                    var dataColKeyIDs = axisPositionPureCols.Select(r => r.ID).Distinct();

                    if (dataRowKeyIDs.Any() && dataColKeyIDs.Any())
                    {
                        // these HeaderElements' ItemArrays intersect at one RowKeys field index
                        var commonID = dataRowKeyIDs.Intersect(dataColKeyIDs).Single();
                        _ddsRow = axisPositionPureRows.First(d => d.ID == commonID);
                    }
                    else if (dataRowKeyIDs.Any())
                    {
                        _ddsRow = axisPositionPureRows.First();
                    }
                    else if (dataColKeyIDs.Any())
                    {
                        _ddsRow = axisPositionPureCols.First();
                    }
                    else
                    {
                        // allows for row and column headers to be closed => no DataRow because it's a dimensional cell
                        _ddsRow = (address.First() as HeaderElement).DDSRows.Single();
                    }
                }

                return _ddsRow;
            }
        }

        public IDDSColumn DDSColumn { get; set; }

        /// <summary>
        /// Reading this resolves DDSRow, giving a one-element list with that row's ID.
        /// </summary>
        public IEnumerable<int> PK_ID => new List<int>
        {
            DDSRow.ID
        };

        #endregion ICell implementation

        private bool ValidateType(ref object value)
        {
            //string is nullable
            if (value == null)
                return true;

            // Validation parses the string form with the current culture. A PERCENTAGE value may
            // carry a trailing sign: "12.5%" is checked as "12.5".
            var text = value.ToString();

            switch (dataType)
            {
                case DataType.BOOLEAN:
                case DataType.TRUE:
                    bool boolValue;
                    return bool.TryParse(text, out boolValue);
                case DataType.DECIMAL:
                case DataType.MONETARY:
                    decimal decValue;
                    return decimal.TryParse(text, out decValue);
                case DataType.PERCENTAGE:
                    decimal decRowValue;
                    // Only one trailing percent sign is removed, so "12.5%" passes while "12.5%%"
                    // fails.
                    if (text.EndsWith("%"))
                        return decimal.TryParse(text.Substring(0, text.Length - 1), out decRowValue);
                    else
                        return decimal.TryParse(text, out decRowValue);
                case DataType.INTEGER:
                    long intValue;
                    return long.TryParse(text, out intValue);
                // All other data types, including NaN, are accepted without checking.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Closed header codes containing c in either case are appended, and other codes containing
        /// r are put in front. Codes c020 then r010 therefore give R010C020 followed by the value;
        /// open headers and codes with neither letter are skipped.
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();

            foreach (IHeaderElement h in address)
            {
                if (h is IClosedHeaderElement)
                {
                    IClosedHeaderElement c = h as IClosedHeaderElement;
                    if (c.Code.ToLower().Contains('c')) text.Append(c.Code);
                    else if (c.Code.ToLower().Contains('r')) text.Insert(0, c.Code);
                }
            }

            return $"{text.ToString().ToUpper()} {value}";
        }

        #region HashCode and Equality

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Equality is equality of the cached hashes, with the exact runtime type required.
            return GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (_hashCode.HasValue)
            {
                return _hashCode.Value;
            }

            // A null value adds nothing, so the list then holds only the address hash and the data
            // type hash; reading value here may resolve DDSRow.
            var dataToHash = new List<object>();

            if (value != null)
                dataToHash.Add(value.ToString());
            dataToHash.Add(address.GetHashCode());
            dataToHash.Add(dataType.GetHashCode());

            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                // The parts are joined with |, hashed with MD5, and the digest is folded to an int
                // through BigInteger, as in Address.
                var res = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", dataToHash)));
                var hashBigInt = new BigInteger(res);
                _hashCode = hashBigInt.GetHashCode();
            }

            return _hashCode.Value;
        }

        #endregion HashCode and Equality
    }
}
