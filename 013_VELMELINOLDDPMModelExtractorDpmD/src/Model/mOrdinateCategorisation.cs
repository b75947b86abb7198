/*
 * Builds an ordinate categorisation record from a row by column position, linking an ordinate to a
 * dimension, domain and member along with their codes, source, owner prefix and release. Its
 * parent key is the ordinate id, so categorisations are grouped per ordinate.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB ordinate categorisation
    /// </summary>
    internal class mOrdinateCategorisation : IDataReaderBuildable<mOrdinateCategorisation>, IChildConcept
    {
        internal int DimensionID { get; private set; }
        internal string DomainCode { get; private set; }
        internal int DomainID { get; private set; }
        internal string MemberCode { get; private set; }
        internal int MemberID { get; private set; }
        internal int OrdinateID { get; private set; }
        internal string OwnerPrefix { get; private set; }
        internal string Source { get; private set; }
        internal string Release { get; private set; }

        public mOrdinateCategorisation Build(IDataReader row)
        {
            // The ordinate, dimension, domain and member ids are read without null checks, so
            // these columns must always hold values; the code and text columns may be null.
            OrdinateID = row.GetInt32(0);
            DimensionID = row.GetInt32(1);
            DomainID = row.GetInt32(2);
            DomainCode = row.IsDBNull(3) ? null : row.GetString(3);
            MemberID = row.GetInt32(4);
            MemberCode = row.IsDBNull(5) ? null : row.GetString(5);
            Source = row.IsDBNull(6) ? null : row.GetString(6);
            OwnerPrefix = row.IsDBNull(7) ? null : row.GetString(7);
            Release = row.IsDBNull(8) ? null : row.GetString(8);

            return this;
        }

        /// <summary>
        /// Rows sharing ordinate id 10, for example, are collected in one set under key 10.
        /// </summary>
        public int GetParentHashCode()
        {
            return OrdinateID;
        }
    }
}
