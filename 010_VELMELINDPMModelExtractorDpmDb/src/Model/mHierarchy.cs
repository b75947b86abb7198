/*
 * Builds a hierarchy record from one row of HierarchiesQuery and keys it by its domain ID, so
 * hierarchies can be grouped under their domain.
 */
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mHierarchy : IDataReaderBuildable<mHierarchy>, IChildConcept
    {
        public mHierarchy Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            Code = row.IsDBNull(1) ? null : row.GetString(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            // DomainID is a plain int and, unlike the text columns, gets no NULL check.
            DomainID = row.GetInt32(3);
            Description = row.IsDBNull(4) ? null : row.GetString(4);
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
        internal string Label { get; private set; }
        internal string Description { get; private set; }
    }
}
