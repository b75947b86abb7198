/*
 * Turns one row of OrdinatesQuery into an axis ordinate by reading columns 0 to 10 by position, in
 * the order that query selects them. GetParentHashCode returns AxisID, so each ordinate is keyed
 * to the axis it belongs to.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    internal class mAxisOrdinate : IDataReaderBuildable<mAxisOrdinate>, IChildConcept
    {
        /// <summary>
        /// Build writes into this same instance and returns it, so each row needs a new object;
        /// reusing one would make every earlier reference show the last row read.
        /// </summary>
        public mAxisOrdinate Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            AxisID = row.GetInt32(1);
            Label = row.IsDBNull(2) ? null : row.GetString(2);
            Code = row.IsDBNull(3) ? null : row.GetString(3);
            // IsDBNull is tested first, so a NULL flag reads as false rather than reaching
            // GetBoolean; the same holds for IsRowKey.
            IsAbstract = !row.IsDBNull(4) && row.GetBoolean(4);
            IsRowKey = !row.IsDBNull(5) && row.GetBoolean(5);
            Order = row.GetInt32(6);
            // A NULL parent column gives ParentID null, which marks an ordinate with no parent.
            ParentID = row.IsDBNull(7) ? null : (int?)row.GetInt32(7);
            ConceptID = row.GetInt32(8);
            TypeOfKey = row.IsDBNull(9) ? null : row.GetString(9);
            AxisLabel = row.IsDBNull(10) ? null : row.GetString(10);

            return this;
        }
        public int GetParentHashCode() => AxisID;

        internal int AxisID { get; private set; }
        internal string AxisLabel { get; private set; }
        internal string Code { get; private set; }
        internal int ConceptID { get; private set; }
        internal int ID { get; private set; }
        internal bool IsAbstract { get; private set; }
        internal bool IsRowKey { get; private set; }
        internal string Label { get; private set; }
        internal int Order { get; private set; }
        internal int OrdinateID { get; private set; }
        internal int? ParentID { get; private set; }
        internal string TypeOfKey { get; private set; }
    }
}
