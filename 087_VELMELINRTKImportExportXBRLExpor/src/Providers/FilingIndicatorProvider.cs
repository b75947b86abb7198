/*
 * Loads the filing indicators of one instance from the database once, when the object is built,
 * and keeps them as a list. Each row pairs an indicator with its table. Missing columns get
 * default values, and only the first indicator seen for each BusinessTemplateCode is kept.
 */
#region Using Directives

using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model;
using VELMELIN.UniqueIdentifierLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

#endregion

namespace VELMELIN.RTK.ImportExport.XBRL.Exporter.Providers
{
    public class FilingIndicatorProvider : IFilingIndicatorProvider
    {
        private const string QUERY = @"SELECT t.TableID,
       t.XbrlFilingIndicatorCode,
       fi.Filed
  FROM dFilingIndicator fi
       JOIN
       mTable t ON fi.TableID = t.TableID
 WHERE InstanceID = ?;
";
        public FilingIndicatorProvider(int instanceID, IDatabase database)
        {
            FilingIndicators = GetFilingIndicators(instanceID, database);
        }

        public IEnumerable<FilingIndicator> FilingIndicators { get; private set; }

        IEnumerable<FilingIndicator> GetFilingIndicators(int instanceID, IDatabase database)
        {
            // The instance ID is the single positional parameter bound to the query's "?".
            using (IDataReader dataReader = database.ExecuteReader(QUERY, new object[] { instanceID }))
            {
                List<FilingIndicator> filingIndicators = new List<FilingIndicator>();
                while (dataReader.Read())
                {
                    var code = dataReader["XbrlFilingIndicatorCode"];
                    var tableID = dataReader["TableID"];
                    var filed = dataReader["Filed"];

                    // A DBNull TableID becomes 0, a DBNull Filed becomes -1 and a DBNull code
                    // becomes null, so a row whose Filed is NULL is passed on as -1.
                    FilingIndicator fi = new FilingIndicator(tableID is DBNull ? 0 : Convert.ToInt32(tableID), filed is DBNull ? -1 : Convert.ToInt32(filed), code is DBNull ? null : code.ToString()); 
                    // This scans the indicators already kept, so a later row with the same
                    // BusinessTemplateCode is dropped and row order decides which one wins.
                    if (!filingIndicators.Any(x => x.BusinessTemplateCode == fi.BusinessTemplateCode))
                    {
                        filingIndicators.Add(fi);
                    }
                }
                return filingIndicators;
            }
        }
    }
}
