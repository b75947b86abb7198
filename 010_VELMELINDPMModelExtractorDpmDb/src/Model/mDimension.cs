/*
 * Builds a dimension record from one row of DimensionsQuery by copying columns by position. Unlike
 * most model classes here, it offers no parent key.
 */
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mDimension : IDataReaderBuildable<mDimension>
    {
        public mDimension Build(IDataReader row)
        {
            // Ordinals follow DimensionsQuery: ID, label, code, description, domain, typed flag,
            // concept.
            ID = row.GetInt32(0);
            Label = row.IsDBNull(1) ? null : row.GetString(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            Description = row.IsDBNull(3) ? null : row.GetString(3);
            // Read as nullable, so a NULL DomainID in
            // mDimension stays null here.
            DomainID = row.IsDBNull(4) ? (int?)null : row.GetInt32(4);
            // A NULL typed-dimension flag reads as false.
            IsTypedDimension = !row.IsDBNull(5) && row.GetBoolean(5);
            ConceptID = row.GetInt32(6);
            return this;
        }

        internal int ConceptID { get; private set; }
        internal int? DomainID { get; private set; }
        internal int ID { get; private set; }
        internal string Code { get; private set; }
        internal bool IsTypedDimension { get; private set; }
        internal string Label { get; private set; }
        internal string Description { get; private set; }
    }
}
