/*
 * Represents one grid cell located by an address of header elements, from which it derives a
 * sheet-only sub-address and a data type. Equality rests on an MD5-based hash of the address and
 * the data type. That hash is cached in _hashCode and cleared whenever the address raises
 * PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class Cell
    {
        /// <summary>
        /// Built on first access to SheetAddress from the SHEETS-oriented headers of address, then
        /// kept for later reads.
        /// </summary>
        private Address _sheetAddress;
        /// <summary>
        /// Cached result of GetHashCode; null means the next call recomputes it.
        /// </summary>
        private int? _hashCode;

        public Cell()
        {
            address = new Address(new List<HeaderElement>().AsReadOnly());
            isShaded = false;
            _hashCode = null;
            address.PropertyChanged += Address_PropertyChanged;
        }

        private void Address_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _hashCode = null;
        }

        /// <summary>
        /// The copy shares the source's Address instance rather than cloning it, so a change raised
        /// by that address clears the hash cache of both cells. The empty address created by this()
        /// is replaced here.
        /// </summary>
        public Cell(Cell cell) : this()
        {
            address = cell.address;
            address.PropertyChanged += Address_PropertyChanged;
            isShaded = cell.isShaded;
        }

        public Address address
        {
            get; protected internal set;
        }

        public Address SheetAddress
        {
            get => _sheetAddress ?? (_sheetAddress = new Address((from HeaderElement x in address where x.Orientation == VELMELIN.RTK.Utilities.Enums.HeaderOrientation.SHEETS select x).ToList()));
        }

        public bool isShaded
        {
            get; protected internal set;
        }

        /// <summary>
        /// The first header, in address order, whose inherited fact data type is set decides the
        /// result. With no such header, including an empty address, the result is Nonnumeric.
        /// </summary>
        public VELMELIN.RTK.Utilities.Enums.DataType dataType
        {
            get
            {
                foreach (HeaderElement h in address)
                {
                    if (h.InheritedFactDataType.HasValue) return h.InheritedFactDataType.Value;
                }

                // default, natural language
                return VELMELIN.RTK.Utilities.Enums.DataType.Nonnumeric;
            }
            private set { }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == ((Cell)obj).GetHashCode();
        }

        /// <summary>
        /// Joins the address hash and the data type hash with '|', hashes the bytes with MD5 and
        /// folds the 16-byte digest to an int through BigInteger; Equals compares these ints.
        /// </summary>
        public override int GetHashCode()
        {
            if (_hashCode != null) return _hashCode.Value;
            var objs = new List<object> { address.GetHashCode(), dataType.GetHashCode() };
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var result = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", objs)));
                var code = new System.Numerics.BigInteger(result);
                _hashCode = code.GetHashCode();
            }
            return _hashCode.Value;
        }
    }
}
