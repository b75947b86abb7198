/*
 * Maps each data point key of a parsed table to fact columns of a single DDS structure by
 * splitting the key on underscores and comparing the parts with each fact cell's row, column and
 * sheet codes. Context column names are matched to the business code of the one ordinate under
 * each context column's axis. Matched fact columns are dropped from the candidate map as the loop
 * runs, so each fact column goes to at most one data point, in the order the table's data points
 * are enumerated.
 */
using System.Linq;
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.RowColumnBasedMapping
{
    public class RCDatapointMapper : IDatapointsMapper
    {
        private readonly IOrdinateRepository _ordinateRepository;

        public RCDatapointMapper(IOrdinateRepository ordinateRepository)
        {
            _ordinateRepository = ordinateRepository;
        }

        /// <summary>
        /// Virtual so a subclass can swap in another comparer; it governs both the hash sets of
        /// cell codes and the matching of context column names.
        /// </summary>
        public virtual IEqualityComparer<string> EqualityComparer
        {
            get => EqualityComparer<string>.Default;
        }

        public IReadOnlyDictionary<string, DatapointMapping> Map(TableJson table, IEnumerable<IDdsStructure> ddsStructures)
        {
            // Zero structures fail here too, not only several.
            if (ddsStructures.Count() != 1)
            {
                throw new System.NotSupportedException("RC datapoint mapping is not supported for multiplied tables.");
            }
            var ddsStructure = ddsStructures.Single();
            // Fails through Single if a name matches no context column or several, or if an axis
            // has other than one ordinate; a repeated name fails in ToDictionary.
            var contextColumnsMap = MapContextColumns(table.OtherColumnsNames, ddsStructure);
            var factColumnsMap = CreateFactColumnsMap(ddsStructure);
            var factsMapping = new Dictionary<string, DatapointMapping>();
            foreach (var dp in table.DataPoints)
            {
                var matchingFactColumns = MapFactColumns(dp, factColumnsMap);
                // A data point that matches no remaining fact column fails the table, as in the
                // dimensional mapper.
                if (!matchingFactColumns.Any())
                {
                    throw new TableMappingException($"Failed to map {table.Name} table's datapoint {dp.Key}.", table.Name);
                }
                factsMapping.Add(dp.Key, new DatapointMapping(matchingFactColumns, contextColumnsMap, ddsStructure));

                // Removing claimed columns keeps a later key whose parts fit the same cell from
                // mapping to it again.
                foreach (var factRef in matchingFactColumns)
                {
                    factColumnsMap.Remove(factRef);
                }
            }
            return factsMapping;
        }

        private IReadOnlyDictionary<string, IDdsContextColumn> MapContextColumns(IEnumerable<string> jsonColumns, IDdsStructure ddsStructure)
        {
            return jsonColumns.ToDictionary(columnName => columnName,
                                            columnName => ddsStructure.ContextColumns.Single(col => EqualityComparer.Equals(_ordinateRepository.GetByParent(col.Axis.AxisCode).Single().OrdinateCode.BusinessCode, columnName)));
        }

        private IEnumerable<IDdsFactColumn> MapFactColumns(KeyValuePair<string, DataPointJson> datapoint, IDictionary<IDdsFactColumn, ISet<string>> factColumnsMap)
        {
            // Example: key "r0010_c0020" gives parts r0010 and c0020; a cell coded exactly r0010
            // and c0020 is an exact match, while one that also has sheet s01 is only a superset.
            var splitDataPoint = datapoint.Key.Split('_');
            // The query is lazy, so it is run by Any and ToList against the map as it stands after
            // earlier removals.
            var supersetColumns = factColumnsMap.Where(col => col.Value.IsSupersetOf(splitDataPoint));
            var exactColumns = supersetColumns.Where(col => col.Value.SetEquals(splitDataPoint));
            // An exact set match wins over broader superset matches; with no match at all an empty
            // list is returned, and Map fails the table.
            if (exactColumns.Any())
            {
                return exactColumns.Select(x => x.Key).ToList();
            }
            return supersetColumns.Select(x => x.Key).ToList();
        }

        /// <summary>
        /// Each set is built with EqualityComparer, so IsSupersetOf and SetEquals in MapFactColumns
        /// compare codes by that same comparer.
        /// </summary>
        private IDictionary<IDdsFactColumn, ISet<string>> CreateFactColumnsMap(IDdsStructure ddsStructure)
        => ddsStructure.FactColumns.ToDictionary<IDdsFactColumn, IDdsFactColumn, ISet<string>>(factColumn => factColumn, factColumn =>
                {
                    var cellCode = factColumn.Cell.CellCode;
                    return cellCode.RowCodes
                    .Concat(cellCode.ColumnCodes)
                    .Concat(cellCode.SheetCodes)
                    .ToHashSet(EqualityComparer);
                });
    }
}
