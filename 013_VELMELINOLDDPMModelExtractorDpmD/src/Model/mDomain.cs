/*
 * Builds a domain record from a row by column position, turning null text into null and a null
 * typed flag into false. Without a parent key, domains can only be gathered as a set.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB domain
    /// </summary>
    public class mDomain : IDataReaderBuildable<mDomain>
    {
        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal string Code { get; private set; }
        internal bool IsTypedDomain { get; private set; }
        internal string Label { get; private set; }
        internal string Description { get; private set; }
        internal string DataType { get; private set; }

        public mDomain Build(IDataReader row)
        {
            // The id and the concept id (column 6) are read without a null check, so they must
            // always hold a value.
            ID = row.GetInt32(0);
            Code = row.IsDBNull(1) ? null : row.GetString(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            Description = row.IsDBNull(3) ? null : row.GetString(3);
            DataType = row.IsDBNull(4) ? null : row.GetString(4);
            // A null here means the domain is treated as not typed.
            IsTypedDomain = row.IsDBNull(5) ? false : row.GetBoolean(5);
            ConceptID = row.GetInt32(6);

            return this;
        }
    }
}
