using System.Collections.Generic;
using VELMELIN.RTK.DDS.Repository;

namespace VELMELIN.RTP.CRT.Interface
{
    /// <summary>
    /// The rows of one table of a report over its DDS repository; enumeration values are read and
    /// written as member codes.
    /// </summary>
    public interface ICRTRepository
    {
        IDDSRepository UnderlyingRepository { get; }

        void AddRow(ICRTRow row);

        IEnumerable<ICRTRow> GetAllReadonlyRows();

        ICRTTable GetTable();

        void RemoveRow(ICRTRow row);

        /// <summary>
        /// Writes pending changes to the database.
        /// </summary>
        void SaveChanges();

        void SetValue(ICRTRow row, string key, dynamic value);
    }
}
