/*
 * Returns the column count stored in aDDSInfo. If that table is missing or has no row, it falls
 * back to 50 and stores that value.
 */
namespace VELMELIN.RTK.DDS.Structure.Builder
{
    using global::VELMELIN.DAL.Connector;
    using System.Data;

    public class ColumnCountHelper
    {
        public int ResolveColumnCount(IDatabase db)
        {
            int columnCount = 50;

            bool tableReadCorrectly = false;
            try
            {
                using (IDataReader reader = db.ExecuteReader(@"SELECT ColumnsPerTable FROM aDDSInfo"))
                {
                    // The assignment records whether a row existed. If the query throws, the flag
                    // stays false, so the insert below still runs after the table is created.
                    if (tableReadCorrectly = reader.Read())
                    {
                        columnCount = reader.GetInt32(0);
                    }
                }
            }
            catch
            {
                db.ExecuteNonQuery(@"CREATE TABLE aDDSInfo (ColumnsPerTable INTEGER);");
            }

            if (!tableReadCorrectly)
                db.ExecuteNonQuery(@"INSERT INTO aDDSInfo (ColumnsPerTable) VALUES (?)", columnCount);

            return columnCount;
        }
    }
}
