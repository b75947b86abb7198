/*
 * Builds a module record from one row of ModulesQuery and keys it by taxonomy ID, so modules can
 * be grouped under their taxonomy.
 */
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mModule : IDataReaderBuildable<mModule>, IChildConcept
    {
        public mModule Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            Code = row.IsDBNull(1) ? null : row.GetString(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            TaxonomyID = row.GetInt32(3);
            ConceptID = row.GetInt32(4);
            // The XBRL schema reference is optional and stays null when absent.
            XbrlSchemaRef = row.IsDBNull(5) ? null : row.GetString(5);
            return this;
        }

        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal int TaxonomyID { get; private set; }
        internal string Code { get; private set; }
        internal string Label { get; private set; }

        internal string XbrlSchemaRef { get; private set; }

        /// <summary>
        /// The parent key is the raw TaxonomyID, not a combined hash.
        /// </summary>
        public int GetParentHashCode()
        {
            return TaxonomyID;
        }
    }
}
