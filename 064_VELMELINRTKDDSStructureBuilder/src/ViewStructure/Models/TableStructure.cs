/*
 * Holds the header layout of one table instance in internal lists: column, row and sheet header
 * elements, greyed-out addresses, and a flat header list. These are exposed as read-only Address
 * views. Equality compares the table code, the counts, and whether each header and greyout has a
 * match. The hash uses only the counts, so structures equal under == always share a hash.
 * GetTableType works out from the first header on each axis which axes are open, and caches the
 * answer. Copy builds a new instance by serializing and deserializing through MemorySerializer.
 */
using VELMELIN.RTK.Utilities;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions;
using System.Numerics;
using System.Security.Cryptography;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class TableStructure
    {
        /// <summary>
        /// These lists are the mutable storage behind the read-only Columns, Rows, Sheets and
        /// FlatHeaderList properties.
        /// </summary>
        internal List<HeaderElement> flatHeaderList = new List<HeaderElement>();
        internal List<HeaderElement> EditableColumns;
        internal List<HeaderElement> EditableRows;
        internal List<HeaderElement> EditableSheets;

        public TableStructure()
        {
            EditableColumns = new List<HeaderElement>();
            EditableRows = new List<HeaderElement>();
            EditableSheets = new List<HeaderElement>();
            // Greyouts starts as an empty read-only list, so counting it works before anything is
            // assigned.
            Greyouts = new List<Address>().AsReadOnly();
        }

        public ViewStructureCode TableCode { get; internal set; }

        public Address Columns
        {
            get
            {
                // Each get builds a new Address over a read-only wrapper. Callers see the current
                // contents but cannot add to the list through it.
                return new Address(EditableColumns.AsReadOnly());
            }
        }

        public Address Rows
        {
            get
            {
                return new Address(EditableRows.AsReadOnly());
            }
        }

        public Address Sheets
        {
            get
            {
                return new Address(EditableSheets.AsReadOnly());
            }
        }

        public IEnumerable<Address> Greyouts { get; internal set; }

        public string Key
        {
            get
            {
                // For example, InstanceID 3 with table code "T01" gives "3: T01".
                return $"{InstanceID}: {TableCode.TableCode}";
            }
            private set { }
        }

        public int InstanceID { get; internal set; }

        public static bool operator ==(TableStructure a, TableStructure b)
        {
            if (a is null && b is null)
                return true;

            if (a is null || b is null)
                return false;

            // The cheap checks run first: table codes and all four counts must match before any
            // element lookups start.
            if (object.Equals(a.TableCode, b.TableCode)
                && (a.Columns.Count == b.Columns.Count)
                && (a.Rows.Count == b.Rows.Count)
                && (a.Sheets.Count == b.Sheets.Count)
                && (a.Greyouts.Count() == b.Greyouts.Count()))
            {
                // Each item of a only has to have an equal item somewhere in b, so order is
                // ignored. Because only a's items are searched for, columns [x, x] and [x, y]
                // compare equal.
                foreach (var item in a.Columns)
                    if (!b.Columns.Any(x => object.Equals(x, item)))
                        return false;
                foreach (var item in a.Rows)
                    if (!b.Rows.Any(x => object.Equals(x, item)))
                        return false;
                foreach (var item in a.Sheets)
                    if (!b.Sheets.Any(x => object.Equals(x, item)))
                        return false;
                foreach (var item in a.Greyouts)
                    if (!b.Greyouts.Any(x => object.Equals(x, item)))
                        return false;
                return true;
            }
            return false;
        }

        public static bool operator !=(TableStructure a, TableStructure b) => !(a == b);

        public override bool Equals(object obj)
        {
            try
            {
                // Any exception raised while comparing, such as from a null Greyouts, becomes
                // false.
                if (obj is TableStructure)
                    return this == (TableStructure)obj;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // override object.GetHashCode
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around instead of throwing, and a null
            // Greyouts counts as 0.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + Columns.Count;
                hash = hash * 31 + Rows.Count;
                hash = hash * 31 + Sheets.Count;
                hash = hash * 31 + (Greyouts?.Count() ?? 0);
                return hash;
            }
        }

        /// <summary>
        /// Holds the result of GetTableType once it has been worked out on the first call.
        /// </summary>
        private TableType? tableType = null;

        public TableType GetTableType()
        {
            if (tableType != null)
                return (TableType)tableType;

            // An axis counts as open when its first header is an OpenHeaderElement or a
            // SemOpenHeaderElement. Later headers are not inspected, and an empty axis is closed.
            bool rowsHaveOpenHeaderElement = Rows.FirstOrDefault() is OpenHeaderElement || Rows.FirstOrDefault() is SemOpenHeaderElement;
            bool columnsHaveOpenHeaderElement = Columns.FirstOrDefault() is OpenHeaderElement || Columns.FirstOrDefault() is SemOpenHeaderElement;
            // Sheets use a different test: a non-empty sheet axis is open when its first header is
            // not a ClosedHeaderElement.
            bool sheetsAreOpen = Sheets.FirstOrDefault() != null && !(Sheets.First() is ClosedHeaderElement);


            // The non-short-circuit & on plain bools gives the same result as &&. The flags
            // combine; for example, open rows and open sheets with closed columns give OpenRows |
            // OpenSheets.
            if (!rowsHaveOpenHeaderElement & !columnsHaveOpenHeaderElement & !sheetsAreOpen)
                tableType = TableType.Closed;
            else if (rowsHaveOpenHeaderElement & columnsHaveOpenHeaderElement & sheetsAreOpen)
                tableType = TableType.OpenRows | TableType.OpenColumns | TableType.OpenSheets;
            else if (rowsHaveOpenHeaderElement & columnsHaveOpenHeaderElement)
                tableType = TableType.OpenRows | TableType.OpenColumns;
            else if (rowsHaveOpenHeaderElement & sheetsAreOpen)
                tableType = TableType.OpenRows | TableType.OpenSheets;
            else if (columnsHaveOpenHeaderElement & sheetsAreOpen)
                tableType = TableType.OpenColumns | TableType.OpenSheets;
            else if (rowsHaveOpenHeaderElement)
                tableType = TableType.OpenRows;
            else if (columnsHaveOpenHeaderElement)
                tableType = TableType.OpenColumns;
            else if (sheetsAreOpen)
                tableType = TableType.OpenSheets;
            else
                throw new UnableToDefineTableTypeException();
            return (TableType)tableType;
        }
        public TableStructure Copy()
        {
            // The copy is made by serializing this instance to a stream and deserializing it back.
            // The as cast yields null if the result is not a TableStructure.
            VELMELIN.RTK.Utilities.MemorySerializer serializer = new VELMELIN.RTK.Utilities.MemorySerializer();
            var copy = serializer.SerializeToStream(this);

            return serializer.DeserializeFromStream(copy) as TableStructure;
        }

        /// <summary>
        /// Exposes the internal flat header list as a read-only wrapper.
        /// </summary>
        public IEnumerable<HeaderElement> FlatHeaderList { get => flatHeaderList.AsReadOnly(); }
    }
}
