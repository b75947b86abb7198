/*
 * Reads every Dimension_Code from the Dimension table once, at construction, and returns that same
 * collection on each later call without querying again. The codes are held in a HashSet, so
 * duplicates collapse to one and the enumeration order is not the row order.
 */
using System.Collections.Generic;
using System.Data;
using log4net;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers
{
    /// <summary>
    /// Resolves special explicit dimensions from the database.
    /// </summary>
    internal class SpecialExplicitDimensionProvider : IInternalSpecialExplicitDimensionProvider
    {
        /// <summary>
        /// No filter is applied, so every dimension code in the table is reported.
        /// </summary>
        private const string QUERY = "SELECT Dimension_Code FROM Dimension";
        private readonly ILog _logger;
        private readonly IEnumerable<string> _specialExplicitDimensions;

        public SpecialExplicitDimensionProvider(IDatabase database)
        {
            // The logger must be assigned before the load below, because the loading method logs
            // through _logger.
            _logger = LogManager.GetLogger(GetType());
            _specialExplicitDimensions = GetSpecialExplicitDimensionsFromDatabase(database);
        }

        /// <summary>
        /// Gets all special explicit dimensions.
        /// </summary>
        /// <returns>Special explicit dimensions</returns>
        public IEnumerable<string> GetSpecialExplicitDimensions()
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("Returning cached special explicit dimensions.");
            }

            // The HashSet itself is returned as an IEnumerable, so every caller gets the same
            // instance.
            return _specialExplicitDimensions;
        }

        private IEnumerable<string> GetSpecialExplicitDimensionsFromDatabase(IDatabase database)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("Resolving special explicit dimensions.");
            }

            HashSet<string> specialDimensions = new HashSet<string>();

            using (IDataReader reader = database.ExecuteReader(QUERY))
            {
                while (reader.Read())
                {
                    // Column 0 is Dimension_Code, the only selected column.
                    string specialDimension = reader.GetString(0);

                    if (_logger.IsDebugEnabled)
                    {
                        _logger.Debug($"Special dimension: {specialDimension}");
                    }

                    specialDimensions.Add(specialDimension);
                }
            }

            return specialDimensions;
        }
    }
}
