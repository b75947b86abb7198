/*
 * Models a table's layout as editable header lists for columns, rows and sheets, plus a collection
 * of greyed-out addresses. Code in the same assembly fills these lists, the table code and the
 * instance ID, while public callers only see read-only views. Equality compares the table code,
 * the counts and membership of every header element and greyout, ignoring order. The hash uses
 * only the counts, which equality already requires to match. GetTableType classifies the table
 * from the first element of each axis and caches the answer, and Copy makes a deep copy through a
 * serialize-and-deserialize round trip.
 */
using VELMELIN.RTK.Utilities;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Model
{

    [Serializable]
    public class TableStructure : ITableStructure
    {

        #region Fields

        /// <summary>
        /// Internal so builder code can add header elements directly; the public Columns, Rows and
        /// Sheets properties expose them only through read-only wrappers.
        /// </summary>
        internal List<HeaderElement> EditableColumns;
        internal List<HeaderElement> EditableRows;
        internal List<HeaderElement> EditableSheets;
        /// <summary>
        /// Unlike the other lists, this one is created at declaration; it is exposed through
        /// FlatHeaderList, and nothing in this class adds to it.
        /// </summary>
        internal List<IHeaderElement> flatHeaderList = new List<IHeaderElement>();

        /// <summary>
        /// Cache for GetTableType, where null means the type has not been computed yet.
        /// </summary>
        private TableType? tableType;

        #endregion

        #region Constructors

        public TableStructure()
        {
            this.EditableColumns = new List<HeaderElement>();
            this.EditableRows = new List<HeaderElement>();
            this.EditableSheets = new List<HeaderElement>();
            // Starts as an empty collection, so the Count calls in equality and hashing work on a
            // new instance.
            this.Greyouts = new List<Address>().AsReadOnly();
        }

        #endregion

        #region Properties

        public ICode TableCode { get; internal set; }

        public IAddress Columns
        {
            get
            {
                // Each read builds a new Address over a read-only view of the live list, so later
                // edits to EditableColumns show through the wrapper.
                return new ViewStructure.Model.Address(this.EditableColumns.AsReadOnly());
            }
        }

        public IAddress Rows
        {
            get
            {
                return new ViewStructure.Model.Address(this.EditableRows.AsReadOnly());
            }
        }

        public IAddress Sheets
        {
            get
            {
                return new ViewStructure.Model.Address(this.EditableSheets.AsReadOnly());
            }
        }

        public IReadOnlyCollection<IAddress> Greyouts { get; internal set; }

        public string Key
        {
            get
            {
                // With InstanceID 3, the key is "3: " followed by the code text; it dereferences
                // TableCode, so it fails while TableCode is unset.
                return string.Format("{0}: {1}", this.InstanceID, this.TableCode.TableCode);
            }
            // The empty setter ignores any assignment, so the key is always derived from
            // InstanceID and TableCode.
            private set
            {
            }
        }

        public int InstanceID { get; internal set; }


        #endregion

        #region Methods

        #region Operator overloads

        public static bool operator ==(TableStructure a, TableStructure b)
        {
            // If both are null, return true.
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match
            if (object.Equals(a.TableCode, b.TableCode) &&
                a.Columns.Count == b.Columns.Count &&
                a.Rows.Count == b.Rows.Count &&
                a.Sheets.Count == b.Sheets.Count &&
                a.Greyouts.Count == b.Greyouts.Count)
            {
                foreach (IHeaderElement headerElement in a.Columns)
                {
                    if (!b.Columns.Any(x => object.Equals(x, headerElement)))
                    {
                        return false;
                    }
                }

                foreach (IHeaderElement headerElement in a.Rows)
                {
                    if (!b.Rows.Any(x => object.Equals(x, headerElement)))
                    {
                        return false;
                    }
                }

                foreach (IHeaderElement headerElement in a.Sheets)
                {
                    if (!b.Sheets.Any(x => object.Equals(x, headerElement)))
                    {
                        return false;
                    }
                }

                foreach (IAddress address in a.Greyouts)
                {
                    if (!b.Greyouts.Any(x => object.Equals(x, address)))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public static bool operator !=(TableStructure a, TableStructure b)
        {
            return !(a == b);
        }

        #endregion

        /// <summary>
        /// Determines whether the specified object is equal to the current instance.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>true, if this object is equal to obj; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any exception raised during the comparison, such as from a null Greyouts collection,
            // yields false instead of propagating.
            try
            {
                if (obj is TableStructure)
                {
                    return this == ((TableStructure)obj);
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For an empty structure, the steps give 527, 16337, 506447 and finally 15699857.
                int hash = 17;
                hash = hash * 31 + this.Columns.Count;
                hash = hash * 31 + this.Rows.Count;
                hash = hash * 31 + this.Sheets.Count;
                hash = hash * 31 + (this.Greyouts == null ? 0 : this.Greyouts.Count);
                return hash;
            }
        }

        public TableType GetTableType()
        {
            // Once computed, the cached value is returned, so later edits to the header lists do
            // not change the type.
            if (this.tableType != null)
            {
                return (TableType)this.tableType;
            }

            // Only the first element of each axis is inspected, and an empty axis counts as
            // closed.
            bool hasOpenOrSemiOpenRow = this.Rows.FirstOrDefault() is OpenHeaderElement || this.Rows.FirstOrDefault() is SemiOpenHeaderElement;
            bool hasOpenOrSemiOpenColumn = this.Columns.FirstOrDefault() is OpenHeaderElement || this.Columns.FirstOrDefault() is SemiOpenHeaderElement;
            // For sheets, any first element that is not a ClosedHeaderElement counts as open,
            // which covers more subtypes than the row and column checks.
            bool hasOpenOrSemiOpenSheet = this.Sheets.FirstOrDefault() != null && !(this.Sheets.First() is ClosedHeaderElement);

            // The three flags map onto the combination of TableType bits, from Closed through all
            // three open flags.
            if (!hasOpenOrSemiOpenRow && !hasOpenOrSemiOpenColumn && !hasOpenOrSemiOpenSheet)
            {
                this.tableType = TableType.Closed;
            }
            else if (hasOpenOrSemiOpenRow && hasOpenOrSemiOpenColumn && hasOpenOrSemiOpenSheet)
            {
                this.tableType = TableType.OpenRows | TableType.OpenColumns | TableType.OpenSheets;
            }
            else if (hasOpenOrSemiOpenRow && hasOpenOrSemiOpenColumn)
            {
                this.tableType = TableType.OpenRows | TableType.OpenColumns;
            }
            else if (hasOpenOrSemiOpenRow && hasOpenOrSemiOpenSheet)
            {
                this.tableType = TableType.OpenRows | TableType.OpenSheets;
            }
            else if (hasOpenOrSemiOpenColumn && hasOpenOrSemiOpenSheet)
            {
                this.tableType = TableType.OpenColumns | TableType.OpenSheets;
            }
            else if (hasOpenOrSemiOpenRow)
            {
                this.tableType = TableType.OpenRows;
            }
            else if (hasOpenOrSemiOpenColumn)
            {
                this.tableType = TableType.OpenColumns;
            }
            else if (hasOpenOrSemiOpenSheet)
            {
                this.tableType = TableType.OpenSheets;
            }
            else
            {
                throw new UnableToDefineTableTypeException();
            }

            return (TableType)this.tableType;
        }

        /// <summary>
        /// Performs a deep copy of the current instance and returns the result.
        /// </summary>
        /// <returns>A deep copy of this instance, made by serializing and deserializing it.</returns>
        public ITableStructure Copy()
        {
            // The copy includes every serialized field, so the result shares no lists with this
            // instance.
            MemorySerializer serializer = new MemorySerializer();
            System.IO.MemoryStream stream = serializer.SerializeToStream(this);
            // The "as" cast yields null if the deserialized object is not an ITableStructure.
            return serializer.DeserializeFromStream(stream) as ITableStructure;
        }

        public IReadOnlyCollection<IHeaderElement> FlatHeaderList
        {
            get
            {
                // Returns a read-only view over the live flat list rather than a copy.
                return flatHeaderList.AsReadOnly();
            }
        }

        #endregion

    }
}
