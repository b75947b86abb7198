/*
 * Builds a metric record from a row by column position. It reads data, flow and balance types,
 * optional domain and hierarchy links with their codes, a starting member, a label, the concept id
 * and the release. Metrics have no parent key, so they are gathered as a set.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB metric
    /// </summary>
    internal class mMetric : IDataReaderBuildable<mMetric>
    {
        internal int ConceptID { get; private set; }
        internal string DataType { get; private set; }
        internal string FlowType { get; private set; }
        internal string BalanceType { get; private set; }
        internal int ID { get; private set; }
        internal bool IsStartingMemberIncluded { get; private set; }
        internal string DomainCode { get; private set; }
        internal int? DomainID { get; private set; }
        internal string HierarchyCode { get; private set; }
        internal int? HierarchyID { get; private set; }
        internal int? HierarchyStartingMemberID { get; private set; }
        internal string MemberCode { get; private set; }
        internal string Label { get; private set; }
        internal string Release { get; private set; }

        public mMetric Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            DataType = row.IsDBNull(1) ? null : row.GetString(1);
            FlowType = row.IsDBNull(2) ? null : row.GetString(2);
            BalanceType = row.IsDBNull(3) ? null : row.GetString(3);
            // Column 4 is read as a 16-bit integer: null or 0 gives false, and any other value
            // gives true.
            IsStartingMemberIncluded = row.IsDBNull(4) ? false : Convert.ToBoolean(row.GetInt16(4));
            DomainCode = row.IsDBNull(5) ? null : row.GetString(5);
            // The domain, hierarchy and starting member ids may each be null, and each maps to a
            // null int; each code string is read separately and may be null on its own.
            DomainID = row.IsDBNull(6) ? (int?)null : row.GetInt32(6);
            HierarchyCode = row.IsDBNull(7) ? null : row.GetString(7);
            HierarchyID = row.IsDBNull(8) ? (int?)null : row.GetInt32(8);
            HierarchyStartingMemberID = row.IsDBNull(9) ? (int?)null : row.GetInt32(9);
            MemberCode = row.IsDBNull(10) ? null : row.GetString(10);
            Label = row.IsDBNull(11) ? null : row.GetString(11);
            // The concept id is the only id here, besides the metric id, that is read without a
            // null check.
            ConceptID = row.GetInt32(12);
            Release = row.IsDBNull(13) ? null : row.GetString(13);

            return this;
        }
    }
}
