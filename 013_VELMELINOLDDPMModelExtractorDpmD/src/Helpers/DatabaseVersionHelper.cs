/*
 * Checks whether the database can answer the release query, and treats any failure as "not
 * supported".
 */
using System;
using System.Data;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
    /// <see cref="IDatabaseVersionHelper"/>
    public class DatabaseVersionHelper : IDatabaseVersionHelper
    {
        /// <see cref="IDatabaseVersionHelper.ContainsReleases" />
        public bool ContainsReleases(IDatabase dbConnector, IQuerySet queries)
        {
            // Any exception from running the query or reading its first row gives false.
            try
            {
                using (IDataReader dr = dbConnector.ExecuteReader(queries.ContainsReleasesQuery))
                {
                    // The result of Read is ignored, so an empty result still gives true.
                    dr.Read();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
