/*
 * Builds a concept record from a row, reading its id, owner id, four optional dates, owner prefix
 * and release by position. Its parent key is its own ConceptID, so
 * DataReaderHelper.CreateDictOfObjects gives a lookup from concept id to concept.
 */
using System;
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB concept
    /// </summary>
    internal class mConcept : IDataReaderBuildable<mConcept>, IChildConcept
    {
        internal int ConceptID { get; private set; }
        internal string ConceptType { get; private set; }
        internal int OwnerID { get; private set; }
        internal string OwnerPrefix { get; private set; }
        internal DateTime? CreationDate { get; private set; }
        internal DateTime? ModificationDate { get; private set; }
        internal DateTime? FromDate { get; private set; }
        internal DateTime? ToDate { get; private set; }
        internal string Release { get; private set; }

        public mConcept Build(IDataReader row)
        {
            ConceptID = row.GetInt32(0);
            OwnerID = row.GetInt32(1);
            // Each date column may be null, which maps to a null DateTime.
            CreationDate = row.IsDBNull(2) ? (DateTime?)null : row.GetDateTime(2);
            ModificationDate = row.IsDBNull(3) ? (DateTime?)null : row.GetDateTime(3);
            FromDate = row.IsDBNull(4) ? (DateTime?)null : row.GetDateTime(4);
            ToDate = row.IsDBNull(5) ? (DateTime?)null : row.GetDateTime(5);
            OwnerPrefix = row.IsDBNull(6) ? null : row.GetString(6);
            Release = row.IsDBNull(7) ? null : row.GetString(7);

            return this;
        }

        /// <summary>
        /// A concept is keyed by its own id rather than by a parent's id, so two rows with the same
        /// ConceptID land under one key.
        /// </summary>
        public int GetParentHashCode()
        {
            return ConceptID;
        }
    }
}
