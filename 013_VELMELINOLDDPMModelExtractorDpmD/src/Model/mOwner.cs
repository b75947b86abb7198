using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB owner
    /// </summary>
    internal class mOwner : IDataReaderBuildable<mOwner>
    {
        public int ConceptID { get; private set; }
        public string Copyright { get; private set; }
        public int ID { get; private set; }
        public string Location { get; private set; }
        public string Name { get; private set; }
        public string Namespace { get; private set; }
        public int? ParentID { get; private set; }
        public string Prefix { get; private set; }

        public mOwner Build(IDataReader row)
        {
            // Only the id is read without a null check; every text column maps a null to a null
            // string.
            ID = row.GetInt32(0);
            Name = row.IsDBNull(1) ? null : row.GetString(1);
            Namespace = row.IsDBNull(2) ? null : row.GetString(2);
            Location = row.IsDBNull(3) ? null : row.GetString(3);
            Prefix = row.IsDBNull(4) ? null : row.GetString(4);
            Copyright = row.IsDBNull(5) ? null : row.GetString(5);
            // A null parent id maps to a null int.
            ParentID = row.IsDBNull(6) ? (int?)null : row.GetInt32(6);

            return this;
        }
    }
}
