/*
 * Reads the dimensions attached to ordinates of open axes and returns a map from each dimension
 * code to its label.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers
{
    class ContextColumnMappingHelper
    {
        /// <summary>
        /// Everything after the double dash is an SQL comment, so the only filter is a.IsOpenAxis
        /// and the query ends there.
        /// </summary>
        private readonly string QUERY = @"SELECT DISTINCT d.DimensionCode, d.DimensionXBRLCode, d.DimensionLabel
  FROM mAxis a
       JOIN
       mAxisOrdinate ao ON a.AxisID = ao.AxisID
       JOIN
       mOrdinateCategorisation oc ON ao.OrdinateID = oc.OrdinateID
       JOIN
       mDimension d ON oc.DimensionID = d.DimensionID
 WHERE a.IsOpenAxis --AND 
       --ao.TypeOfKey NOT LIKE '%arti%';";

        public Dictionary<string, string> GetContextColumnsMapping(IDatabase database)
        {
            var result = new Dictionary<string, string>();

            using (IDbCommand cmd = database.CreateCommand())
            {
                cmd.CommandText = QUERY;
                IDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // The XBRL code in column 1 is not used. A dimension code that comes back with
                    // two different labels makes Add throw.
                    result.Add(reader.GetValue(0).ToString(), reader.GetValue(2).ToString());
                }
            }

            return result;
        }
    }
}
