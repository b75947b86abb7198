/*
 * Builds a hierarchy record from a row by column position. Its parent key is its domain id, so
 * DataReaderHelper.CreateDictOfSets groups hierarchies by domain.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB hierarchy
    /// </summary>
    internal class mHierarchy : IDataReaderBuildable<mHierarchy>, IChildConcept
    {
        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal int DomainID { get; private set; }
        internal string Code { get; private set; }
        internal string Label { get; private set; }
        internal string Description { get; private set; }
        internal string Release { get; private set; }

        public mHierarchy Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            Code = row.IsDBNull(1) ? null : row.GetString(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            // Read without a null check, so every hierarchy row must have a domain.
            DomainID = row.GetInt32(3);
            Description = row.IsDBNull(4) ? null : row.GetString(4);
            ConceptID = row.GetInt32(5);
            Release = row.IsDBNull(6) ? null : row.GetString(6);

            return this;
        }

        /// <summary>
        /// Hierarchies that share a domain id share a key. For example, two hierarchies of domain 5
        /// both go into the set under key 5.
        /// </summary>
        public int GetParentHashCode()
        {
            return DomainID;
        }
    }
}
