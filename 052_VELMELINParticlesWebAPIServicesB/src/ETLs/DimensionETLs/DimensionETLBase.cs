/*
 * Copies the distinct values of one dimension from a source database into a target dimension table
 * and returns a map from each value to its new target ID. A subclass supplies the source query
 * through the constructor, GetValue to turn a source row into a value, and GetInsertCommand to
 * build an insert whose result set yields the ID. Execute wraps the copy in timing logs.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.DAL.Connector;
using log4net;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs
{
    abstract class DimensionETLBase<T>
    {
        private readonly string _sourceSelectQuery;
        private readonly ILog _logger;

        public DimensionETLBase(string sourceSelectQuery)
        {
            _sourceSelectQuery = sourceSelectQuery;
            _logger = LogManager.GetLogger(GetType());
        }

        public IReadOnlyDictionary<T, int> Execute(IDatabase sourceDatabase, IDatabase targetDatabase)
        {
            _logger.Info($"Executing {GetType()} ETL");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var result = GetETLResult(sourceDatabase, targetDatabase);
            watch.Stop();
            _logger.Info($"{GetType()} ETL executed in {watch}");

            return result;
        }

        private IReadOnlyDictionary<T, int> GetETLResult(IDatabase sourceDatabase, IDatabase targetDatabase)
        {
            using (IDbCommand selectCmd = sourceDatabase.CreateCommand())
            {
                selectCmd.CommandText = _sourceSelectQuery;

                using (IDataReader selectReader = selectCmd.ExecuteReader())
                {
                    var result = new Dictionary<T, int>();
                    // One insert runs per source row, so the source query must already return each
                    // value once. A repeated key makes Dictionary.Add throw and abandons the whole
                    // result.
                    while (selectReader.Read())
                    {
                        T value = GetValue(selectReader);
                        using (var insertCmd = GetInsertCommand(targetDatabase, value))
                        using (var insertReader = insertCmd.ExecuteReader())
                        {
                            // The first column of the insert command's result set carries the ID,
                            // produced by the trailing SELECT in each subclass's query.
                            insertReader.Read();
                            var id = insertReader.GetInt32(0);

                            result.Add(value, id);
                            if (_logger.IsDebugEnabled)
                            {
                                _logger.Debug($"New ETL result element with ID {id}: {value}");
                            }
                        }
                    }

                    return result;
                }
            }
        }

        protected abstract IDbCommand GetInsertCommand(IDatabase targetDatabase, T value);
        protected abstract T GetValue(IDataReader sourceReader);
    }
}
