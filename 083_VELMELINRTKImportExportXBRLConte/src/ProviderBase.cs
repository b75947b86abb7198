/*
 * Common base for the address providers. It keeps the database given to the constructor for
 * subclasses to query and leaves GetAddresses abstract.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.Numerics;
namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider
{
    public abstract class ProviderBase : IAddressProvider, IDisposable
    {
        protected readonly IDatabase _database;

        public abstract IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID);
        private readonly ILog _logger = LogManager.GetLogger(typeof(ProviderBase));

        #region Constructors and Members
        public ProviderBase(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Does nothing at this level and does not dispose the database it was given; subclasses
        /// may override it.
        /// </summary>
        public virtual void Dispose() { }
        #endregion
    }
}
