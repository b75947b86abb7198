/*
 * Decides from a database connection and a query set whether release data is present.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
    public interface IDatabaseVersionHelper
    {
        bool ContainsReleases(IDatabase dbConnector, IQuerySet queries);
    }
}
