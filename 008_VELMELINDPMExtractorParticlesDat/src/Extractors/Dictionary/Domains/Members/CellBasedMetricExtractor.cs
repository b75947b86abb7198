/*
 * Maps a table cell ID to its metric through a cell-to-metric table that is built once, then hands
 * the metric ID to the domain-based metric extractor. The table comes from a recursive query that
 * starts at each ordinate holding a cell position and climbs through parent ordinates, carrying
 * the cell ID along. Ordinates categorised by a member that corresponds to a metric are then
 * grouped per cell, keeping one metric ID for each cell.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using SqlKata;
using SqlKata.Compilers;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members
{
    public class CellBasedMetricExtractor : ICellBasedMetricExtractor
    {
        private readonly IDomainBasedMetricExtractor _metricExtractor;
        /// <summary>
        /// Built on the first access to Value and reused afterwards; the constructor itself issues
        /// no query.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<int, int>> _cellMetricMap;

        public CellBasedMetricExtractor(IDataReaderHelper dataReaderHelper, IDomainBasedMetricExtractor metricExtractor, Compiler compiler, IDbConnection dbConnection)
        {
            _metricExtractor = metricExtractor;

            _cellMetricMap = new(() =>
            {
                var anchorQuery = new Query("mAxisOrdinate AS OrdinateParentTable")
                    .Select(
                        "OrdinateParentTable.OrdinateID",
                        "OrdinateParentTable.Level",
                        "OrdinateParentTable.ParentOrdinateID",
                        "mCellPosition.CellID AS CellID")
                    .Join(
                        "mCellPosition",
                        "mCellPosition.OrdinateID",
                        "OrdinateParentTable.OrdinateID");

                // Despite the table alias, this step joins on the CTE row's ParentOrdinateID, so
                // each pass adds the parent of the previous ordinate while keeping the original
                // CellID. Example: cell 7 at ordinate 30, whose parent is 12, yields the rows (30,
                // cell 7) and (12, cell 7).
                var recursiveQuery = new Query("mAxisOrdinate AS OrdinateChildTable")
                    .Select(
                        "OrdinateChildTable.OrdinateID",
                        "OrdinateChildTable.Level",
                        "OrdinateChildTable.ParentOrdinateID",
                        "OrdinateCTE.CellID")
                    .Join(
                        "OrdinateCTE",
                        "OrdinateCTE.ParentOrdinateID",
                        "OrdinateChildTable.OrdinateID");

                var fullQuery = anchorQuery.UnionAll(recursiveQuery);

                // Grouping by cell with max(Level) gives one row per cell; on SQLite the bare
                // MetricID is taken from the row that holds the highest level.
                var tableExpressionQuery = new Query()
                    .From("OrdinateCTE")
                    .With("OrdinateCTE", fullQuery)
                    .Join(
                        "mOrdinateCategorisation",
                        "mOrdinateCategorisation.OrdinateID",
                        "OrdinateCTE.OrdinateID")
                    .Join(
                        "mMetric",
                        "mOrdinateCategorisation.MemberID",
                        "mMetric.CorrespondingMemberID")
                    .GroupBy("OrdinateCTE.CellID")
                    .Select(
                        "OrdinateCTE.CellID",
                        "mMetric.MetricID")
                    .SelectRaw("max(OrdinateCTE.Level)");

                var dictionary = new Dictionary<int, int>();

                using var command = dbConnection.CreateCommand();
                command.CommandText = compiler.Compile(tableExpressionQuery).Sql;
                using var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    int cellID = dataReaderHelper.GetInt32(reader, "CellID");
                    int metricID = dataReaderHelper.GetInt32(reader, "MetricID");

                    dictionary.Add(cellID, metricID);
                }

                return dictionary;
            });
        }

        public IMetric GetMappedObject(int id)
        {
            // An ID absent from the map makes the indexer throw KeyNotFoundException; the first
            // call also runs the map query.
            int metricID = _cellMetricMap.Value[id];

            return _metricExtractor.GetMappedObject(metricID);
        }
    }
}
