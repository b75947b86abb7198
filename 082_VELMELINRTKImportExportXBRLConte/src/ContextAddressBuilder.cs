/*
 * Builds one lookup from a numeric context identifier to a mapping that records, for each metric,
 * the column and fact table addresses holding its values. For each structure, ContextHelper
 * expands the context columns into every combination. Each fact column's non-default
 * categorisation is then joined with each combination. The resulting Context's UID keys the shared
 * dictionary, and the column's address is added under its metric. Entries are gathered in a
 * segmented HumongousDictionary and copied into a plain dictionary at the end.
 */
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Builder.Helpers;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Model;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Builder
{
    public class ContextAddressBuilder
    {
        private log4net.ILog _log;


        public ContextAddressBuilder()
        {
            _log = log4net.LogManager.GetLogger(this.GetType());
        }



        public IReadOnlyDictionary<BigInteger, IContextAddressMapping> GetContextAddressMapping(IEnumerable<IDDSStructure> ddsStructures)
        {
            _log.Info("Creating context mapping started");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Segments hold about 50,000,000 entries each. All structures share this one
            // dictionary, so contexts that produce the same UID in different tables merge into one
            // mapping.
            IDictionary<BigInteger, Model.ContextAddressMapping> contextAddressMappings = new HumongousDictionary(50000000);


            foreach (IDDSStructure ddsStructure in ddsStructures)
            {
                _log.Debug("Creating context mapping for " + ddsStructure.TableCode.Code);
                CreateMapping(contextAddressMappings, ddsStructure);
            }

            stopwatch.Stop();
            _log.Info($"Creating context mapping finished in { stopwatch.Elapsed }");

            // Copying into a standard Dictionary gives callers ordinary single-table lookups. Keys
            // are unique here because entries are only added after a ContainsKey check.
            return contextAddressMappings.ToDictionary(x => x.Key, x => (IContextAddressMapping) x.Value);
        }

        private void CreateMapping(IDictionary<BigInteger, Model.ContextAddressMapping> contextMappings, IDDSStructure ddsStructure)
        {
            IEnumerable<Context> contexts = new ContextHelper().GetContexts(ddsStructure.ContextColumns);

            foreach (IDDSFactColumn factColumn in ddsStructure.FactColumns)
            {
                IEnumerable<ContextElement> dimensionalCategorization = new DimensionalCategorisationHelper().GetDimensionalCategorisation(factColumn);

                // A structure with no context columns still yields one mapping per fact column,
                // keyed by the categorisation alone.
                if (contexts.Any())
                {
                    foreach (Context context in contexts)
                    {
                        // For example, categorisation {A} with contexts {X} and {Y} gives the
                        // contexts {A,X} and {A,Y}. The column's address is recorded under both
                        // UIDs.
                        Context newContext = new Context(dimensionalCategorization.Concat(context.Elements));
                        BigInteger contextAddressUID = newContext.ContextAddressMappingUID;
                        Model.ContextAddressMapping contextAddressMapping = GetContextAddressMapping(contextMappings, contextAddressUID);
                        contextAddressMapping.AddAddressToMetric(factColumn.Metric.XBRL, new Address(factColumn.ColumnName, factColumn.FactTableName));
                    }
                } else
                {
                    Context newContext = new Context(dimensionalCategorization);
                    BigInteger contextAddressUID = newContext.ContextAddressMappingUID;
                    Model.ContextAddressMapping contextAddressMapping = GetContextAddressMapping(contextMappings, contextAddressUID);
                    contextAddressMapping.AddAddressToMetric(factColumn.Metric.XBRL, new Address(factColumn.ColumnName, factColumn.FactTableName));
                }
            }
        }

        /// <summary>
        /// Gets or creates the mapping: a UID seen for the first time gets an empty mapping, so
        /// later columns with the same UID add to that same object.
        /// </summary>
        private Model.ContextAddressMapping GetContextAddressMapping(IDictionary<BigInteger, Model.ContextAddressMapping> contextMappings, BigInteger contextID)
        {
            if (!contextMappings.ContainsKey(contextID))
                contextMappings.Add(contextID, new Model.ContextAddressMapping());
            
            return contextMappings[contextID];
        }
    }
}
