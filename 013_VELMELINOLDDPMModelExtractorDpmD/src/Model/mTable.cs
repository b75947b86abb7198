/*
 * Builds a table record from a row by column position. Its parent key combines the taxonomy id and
 * the parent id rather than the table's own id, so CreateDictOfSets groups tables under their
 * parent within a taxonomy.
 */
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB table
    /// </summary>
    internal class mTable : IDataReaderBuildable<mTable>, IChildConcept
    {
        /// <summary>
        /// Set in Build from the taxonomy id and the parent id.
        /// </summary>
        private int parentHashCode;

        public string Code { get; private set; }
        public int ConceptID { get; private set; }
        public int ID { get; private set; }
        public string Label { get; private set; }
        public int ParentID { get; private set; }
        public int TaxonomyID { get; private set; }
        public string XbrlFilingIndicator { get; private set; }
        public string Release { get; private set; }

        private HashCodeHelper _hashCodeHelper = new HashCodeHelper();

        public mTable Build(IDataReader row)
        {
            TaxonomyID = row.GetInt32(0);
            ID = row.GetInt32(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            Label = row.IsDBNull(3) ? null : row.GetString(3);
            // Read without a null check, so every table row must carry a parent id.
            ParentID = row.GetInt32(4);
            ConceptID = row.GetInt32(5);
            XbrlFilingIndicator = row.IsDBNull(6) ? null : row.GetString(6);
            Release = row.IsDBNull(7) ? null : row.GetString(7);

            // Two tables with taxonomy 1 and parent 20 share a key, while a table with taxonomy 2
            // and parent 20 gets a separate key.
            parentHashCode = _hashCodeHelper.GetHashCode(TaxonomyID, ParentID);

            return this;
        }

        public int GetParentHashCode()
        {
            return parentHashCode;
        }
    }
}
