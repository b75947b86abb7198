/*
 * Builds a dimension record from a row by column position. It has no parent key, so it can only be
 * gathered with DataReaderHelper.CreateSet and not with the dictionary methods.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB dimension
    /// </summary>
    internal class mDimension : IDataReaderBuildable<mDimension>
    {
        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal int? DomainID { get; private set; }
        internal string Code { get; private set; }
        internal bool IsTypedDimension { get; private set; }
        internal string Label { get; private set; }
        internal string Description { get; private set; }
        internal string Release { get; private set; }

        public mDimension Build(IDataReader row)
        {
            // Column order here is id, label, code, description, domain id, typed flag, concept
            // id, release; it must match the dimension query.
            ID = row.GetInt32(0);
            Label = row.IsDBNull(1) ? null : row.GetString(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            Description = row.IsDBNull(3) ? null : row.GetString(3);
            // The column may be null, so it is stored in the nullable property.
            DomainID = row.IsDBNull(4) ? (int?)null : row.GetInt32(4);
            // A null typed flag is read as false, so the dimension counts as not typed.
            IsTypedDimension = row.IsDBNull(5) ? false : row.GetBoolean(5);
            ConceptID = row.GetInt32(6);
            Release = row.IsDBNull(7) ? null : row.GetString(7);

            return this;
        }
    }
}
