/*
 * Builds a table group record from a row by column position. Its parent key combines the taxonomy
 * id and the parent id, the same pattern as mTable, so groups are collected under their parent
 * within each taxonomy.
 */
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB table group
    /// </summary>
    internal class mTableGroup : IDataReaderBuildable<mTableGroup>, IChildConcept
    {
        /// <summary>
        /// Set in Build from the taxonomy id and the parent id.
        /// </summary>
        private int parentHashCode;

        internal string Code { get; private set; }
        internal int ConceptID { get; private set; }
        internal int ID { get; private set; }
        internal string Label { get; private set; }
        internal int ParentID { get; private set; }
        internal int TaxonomyID { get; private set; }
        internal string TemplateOrTableType { get; private set; }

        private HashCodeHelper _hashCodeHelper = new HashCodeHelper();

        public mTableGroup Build(IDataReader row)
        {
            TaxonomyID = row.GetInt32(0);
            ID = row.GetInt32(1);
            // Read without a null check, so every group row must carry a parent id.
            ParentID = row.GetInt32(2);
            Code = row.IsDBNull(3) ? null : row.GetString(3);
            Label = row.IsDBNull(4) ? null : row.GetString(4);
            TemplateOrTableType = row.IsDBNull(5) ? null : row.GetString(5);
            ConceptID = row.GetInt32(6);

            // The taxonomy id is passed first, in the same argument order as in mTable.
            parentHashCode = _hashCodeHelper.GetHashCode(TaxonomyID, ParentID);

            return this;
        }

        public int GetParentHashCode()
        {
            return parentHashCode;
        }
    }
}
