/*
 * Builds one axis record from a row by reading its columns by position. Its parent key combines
 * the taxonomy id and the table id, so DataReaderHelper can group axes per table. The reader may
 * return an optional extra column, which fills OptionalKey when it is present.
 */
using System;
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB axis
    /// </summary>
    internal class mAxis : IDataReaderBuildable<mAxis>, IChildConcept
    {
        /// <summary>
        /// Set by Build and returned by GetParentHashCode, so it is only meaningful after Build has
        /// run.
        /// </summary>
        private int parentHashCode;

        internal int ConceptID { get; private set; }
        internal int? DomainID { get; private set; }
        internal int? HierarchyID { get; private set; }
        internal int ID { get; private set; }
        internal bool IsOpenAxis { get; private set; }
        internal bool IsSemiOpenAxis { get; private set; }
        internal bool IsStartingMemberIncluded { get; private set; }
        internal int? MemberID { get; private set; }
        internal int? Order { get; private set; }
        internal string Orientation { get; private set; }
        internal int TableID { get; private set; }
        internal int TaxonomyID { get; private set; }
        internal string Label { get; private set; }
        internal bool? OptionalKey { get; private set; }

        private HashCodeHelper _hashCodeHelper = new HashCodeHelper();

        /// <summary>
        /// Indexes must match the column order of the axes query. Columns 10, 12 and 14 are not
        /// read here.
        /// </summary>
        public mAxis Build(IDataReader row)
        {
            TaxonomyID = row.GetInt32(0);
            TableID = row.GetInt32(1);
            ID = row.GetInt32(2);
            Orientation = row.IsDBNull(3) ? null : row.GetString(3);
            Label = row.IsDBNull(4) ? null : row.GetString(4);
            IsOpenAxis = row.GetBoolean(5);
            ConceptID = row.GetInt32(6);
            // The column is read as a 16-bit integer and widened to int; null becomes a null
            // Order.
            Order = row.IsDBNull(7) ? (int?)null : row.GetInt16(7);
            // The 16-bit value is converted with Convert.ToBoolean: 0 gives false and any other
            // value gives true. The column is not checked for null here.
            IsSemiOpenAxis = Convert.ToBoolean(row.GetInt16(8));
            HierarchyID = row.IsDBNull(9) ? (int?)null : row.GetInt32(9);
            MemberID = row.IsDBNull(11) ? (int?)null : row.GetInt32(11);
            DomainID = row.IsDBNull(13) ? (int?)null : row.GetInt32(13);
            // A null column means the starting member is not included.
            IsStartingMemberIncluded = row.IsDBNull(15) ? false : Convert.ToBoolean(row.GetInt16(15));
            // Column 16 exists only when the reader returns more than 16 columns, as with the
            // query chosen by AxesQueryHelper when mAxis has an OptionalKey column. Otherwise, or
            // when the value is null, OptionalKey stays null.
            OptionalKey = (row.FieldCount > 16 && !row.IsDBNull(16)) ? row.GetBoolean(16) : (bool?)null;

            // The key joins the taxonomy id and the table id, so axes of the same table in
            // different taxonomies fall under different keys.
            parentHashCode = _hashCodeHelper.GetHashCode(TaxonomyID, TableID);

            return this;
        }

        public int GetParentHashCode()
        {
            return parentHashCode;
        }
    }
}
