/*
 * Builds a shaded cell record from a row by column position. Its parent key combines the taxonomy
 * id and the table id, like mAxis, so shaded cells can be grouped per table.
 */
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB shaded cell
    /// </summary>
    internal class mShadedCell : IDataReaderBuildable<mShadedCell>, IChildConcept
    {
        /// <summary>
        /// Filled by Build, so it is meaningful only after Build has run.
        /// </summary>
        private int parentHashCode;

        internal string AxisOrientation { get; private set; }
        internal int ID { get; private set; }
        internal bool IsAbstract { get; private set; }
        internal int OrdinateID { get; private set; }
        internal int TableID { get; private set; }
        internal int TaxonomyID { get; private set; }

        private HashCodeHelper _hashCodeHelper = new HashCodeHelper();

        public mShadedCell Build(IDataReader row)
        {
            // Unlike mAxis, the table id comes first and the taxonomy id second; the key below
            // still passes the taxonomy id first.
            TableID = row.GetInt32(0);
            TaxonomyID = row.GetInt32(1);
            ID = row.GetInt32(2);
            OrdinateID = row.GetInt32(3);
            // A null abstract flag is read as false.
            IsAbstract = row.IsDBNull(4) ? false : row.GetBoolean(4);
            AxisOrientation = row.IsDBNull(5) ? null : row.GetString(5);

            // Passing the ids in the same order as mAxis lets cells and axes of one table share a
            // key.
            parentHashCode = _hashCodeHelper.GetHashCode(TaxonomyID, TableID);

            return this;
        }

        public int GetParentHashCode()
        {
            return parentHashCode;
        }
    }
}
