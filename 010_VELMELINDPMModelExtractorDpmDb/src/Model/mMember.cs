/*
 * Builds a domain member record from one row of MembersQuery and keys it by its domain ID, so
 * members can be grouped under their domain.
 */
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mMember : IDataReaderBuildable<mMember>, IChildConcept
    {
        public mMember Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            // DomainID and ConceptID are read without NULL checks; MembersQuery drops rows where
            // either is NULL.
            DomainID = row.GetInt32(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            Label = row.IsDBNull(3) ? null : row.GetString(3);
            // A NULL default-member flag reads as false.
            IsDefaultMember = !row.IsDBNull(4) && row.GetBoolean(4);
            ConceptID = row.GetInt32(5);
            return this;
        }

        public int GetParentHashCode()
        {
            return DomainID;
        }

        internal int ConceptID { get; private set; }
        internal int DomainID { get; private set; }
        internal int ID { get; private set; }
        internal string Code { get; private set; }
        internal bool IsDefaultMember { get; private set; }
        internal string Label { get; private set; }
    }
}
