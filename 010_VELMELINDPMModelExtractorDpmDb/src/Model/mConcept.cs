/*
 * Builds a concept record from one row of ConceptsQuery, copying the IDs, four optional dates and
 * the owner prefix by position. The concept's own ID doubles as its parent key, the same value
 * mConceptTranslation uses to key its rows.
 */
using System;
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mConcept : IDataReaderBuildable<mConcept>, IChildConcept
    {
        public mConcept Build(IDataReader row)
        {
            ConceptID = row.GetInt32(0);
            OwnerID = row.GetInt32(1);
            // Each date column maps NULL to a null DateTime? rather than a default date.
            CreationDate = row.IsDBNull(2) ? default(DateTime?) : row.GetDateTime(2);
            ModificationDate = row.IsDBNull(3) ? default(DateTime?) : row.GetDateTime(3);
            FromDate = row.IsDBNull(4) ? default(DateTime?) : row.GetDateTime(4);
            ToDate = row.IsDBNull(5) ? default(DateTime?) : row.GetDateTime(5);
            OwnerPrefix = row.IsDBNull(6) ? null : row.GetString(6);
            return this;
        }

        public int GetParentHashCode()
        {
            return ConceptID;
        }

        internal int ConceptID { get; private set; }
        internal string ConceptType { get; private set; }
        internal int OwnerID { get; private set; }
        internal string OwnerPrefix { get; private set; }
        internal DateTime? CreationDate { get; private set; }
        internal DateTime? ModificationDate { get; private set; }
        internal DateTime? FromDate { get; private set; }
        internal DateTime? ToDate { get; private set; }
    }
}
