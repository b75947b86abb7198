/*
 * Turns one row of the axes query into an axis record. Build copies columns by position into the
 * properties, then derives a parent key from the taxonomy and table IDs, and GetParentHashCode
 * hands that key out. Build must run before GetParentHashCode, which returns 0 until then.
 */
using System;
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mAxis : IDataReaderBuildable<mAxis>, IChildConcept
    {
        private readonly HashCodeHelper _hashCodeHelper = new HashCodeHelper();
        private int parentHashCode;

        public mAxis Build(IDataReader row)
        {
            // Ordinals follow the AxesQuery column order. Columns 10, 12 and 14 hold the
            // hierarchy, member and domain codes and are not read.
            TaxonomyID = row.GetInt32(0);
            TableID = row.GetInt32(1);
            ID = row.GetInt32(2);
            Orientation = row.IsDBNull(3) ? null : row.GetString(3);
            Label = row.IsDBNull(4) ? null : row.GetString(4);
            IsOpenAxis = row.GetBoolean(5);
            ConceptID = row.GetInt32(6);
            // Order is read as a 16-bit value and widened to int?, so NULL stays null.
            Order = row.IsDBNull(7) ? default(int?) : row.GetInt16(7);
            // The semi-open flag is read as a 16-bit number, and any nonzero value becomes true.
            IsSemiOpenAxis = Convert.ToBoolean(row.GetInt16(8));
            HierarchyID = row.IsDBNull(9) ? default(int?) : row.GetInt32(9);
            MemberID = row.IsDBNull(11) ? default(int?) : row.GetInt32(11);
            DomainID = row.IsDBNull(13) ? default(int?) : row.GetInt32(13);
            // NULL, as for an axis with no value restriction, gives false.
            IsStartingMemberIncluded = !row.IsDBNull(15) && Convert.ToBoolean(row.GetInt16(15));

            // Every axis of one table in one taxonomy is built from the same two IDs, so those
            // axes share one parent key.
            parentHashCode = _hashCodeHelper.GetHashCode(TaxonomyID, TableID);
            return this;
        }

        public int GetParentHashCode()
        {
            return parentHashCode;
        }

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
    }
}
