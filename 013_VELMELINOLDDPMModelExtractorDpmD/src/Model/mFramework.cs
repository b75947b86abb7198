/*
 * Builds a framework record from a row by column position: id, code, label, concept id and
 * release. Frameworks have no parent key and are gathered as a plain set.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB framework
    /// </summary>
    internal class mFramework : IDataReaderBuildable<mFramework>
    {
        internal int ID { get; private set; }
        internal int ConceptID { get; private set; }
        internal string Code { get; private set; }
        internal string Label { get; private set; }
        internal string Release { get; private set; }

        public mFramework Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            Code = row.IsDBNull(1) ? null : row.GetString(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            // Read without a null check, so the concept id must always be present.
            ConceptID = row.GetInt32(3);
            Release = row.IsDBNull(4) ? null : row.GetString(4);

            return this;
        }
    }
}
