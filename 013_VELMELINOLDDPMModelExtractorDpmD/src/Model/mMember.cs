/*
 * Builds a member record from a row by column position. Its parent key is its domain id, so
 * members are grouped by domain in the same way as hierarchies.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB member
    /// </summary>
    public class mMember : IDataReaderBuildable<mMember>, IChildConcept
    {
        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal int DomainID { get; private set; }
        internal string Code { get; private set; }
        internal bool IsDefaultMember { get; private set; }
        internal string Label { get; private set; }

        public mMember Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            DomainID = row.GetInt32(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            Label = row.IsDBNull(3) ? null : row.GetString(3);
            // A null default flag is read as false.
            IsDefaultMember = row.IsDBNull(4) ? false : row.GetBoolean(4);
            ConceptID = row.GetInt32(5);

            return this;
        }

        /// <summary>
        /// Members with domain id 3 all go into the set under key 3 when gathered with
        /// CreateDictOfSets.
        /// </summary>
        public int GetParentHashCode()
        {
            return DomainID;
        }
    }
}
