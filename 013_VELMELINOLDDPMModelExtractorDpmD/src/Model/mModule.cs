/*
 * Builds a module record from a row by column position. Its parent key is its taxonomy id, so
 * CreateDictOfSets groups modules per taxonomy.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB module
    /// </summary>
    internal class mModule : IDataReaderBuildable<mModule>, IChildConcept
    {
        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal int TaxonomyID { get; private set; }
        internal string Code { get; private set; }
        internal string Label { get; private set; }
        internal string XbrlSchemaRef { get; private set; }

        public mModule Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            Code = row.IsDBNull(1) ? null : row.GetString(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            TaxonomyID = row.GetInt32(3);
            ConceptID = row.GetInt32(4);
            // The schema reference may be null.
            XbrlSchemaRef = row.IsDBNull(5) ? null : row.GetString(5);

            return this;
        }

        /// <summary>
        /// All modules of taxonomy 2, for example, end up in the set under key 2.
        /// </summary>
        public int GetParentHashCode()
        {
            return TaxonomyID;
        }
    }
}
