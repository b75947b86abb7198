/*
 * Builds the shaded cells of every table in the model container from rows loaded once, in the
 * constructor, by ShadedCellsQuery. Extract walks frameworks, then taxonomies, then tables, and
 * MapShadedCells writes each table's result straight onto table.TableShadedCells. The rows of one
 * table are found by a key hashed from the taxonomy and table database IDs. Rows are grouped by
 * cell ID, and each row adds one position taken from ModelDependencies.ShadedPositions. Any cell
 * with an abstract row is dropped, and each kept cell also receives the table's open and semi-open
 * axes.
 */
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Model;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Interfaces;
using VELMELIN.DPM.Model.Extractor.DpmDb.Exceptions;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DAL.Connector;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Extractors
{
    public class ShadedCellExtractor : T4UExtractor, IExtractor<TableShadedCell>
    {
        #region Private Variables

        private Dictionary<int, HashSet<mShadedCell>> shadedCellsDict;

        HashCodeHelper _hashCodeHelper = new HashCodeHelper();
        #endregion

        #region Constructor
        public ShadedCellExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies)
            : base(dbConnection, modelContainer, queries, modelDependencies)
        {
            // Rows are read once here and shared by every later Extract call; MapShadedCells
            // expects the keys to be the hash of taxonomy and table IDs.
            this.shadedCellsDict = this._dataReaderHelper.CreateDictOfSets<mShadedCell>(this._sqlite.ExecuteReader(this._queries.ShadedCellsQuery));
        }
        #endregion

        public IEnumerable<TableShadedCell> Extract()
        {
            
            foreach (var framework in this._modelContainer.ReportingRequirements.Frameworks)
            {
                foreach (var taxonomy in framework.Taxonomies)
                {
                    //Get DPM data for the different cells
                    foreach (var table in taxonomy.Tables)
                    {
                        // A table that already holds shaded cells is not remapped, so a second
                        // Extract call, or the same table object reached again, keeps its existing
                        // list.
                        if (table.TableShadedCells.Any())
                        {
                            Logger.log.Debug("Shaded cells for " + table.Code + " omitted - alredy done");
                            continue;
                        }
                        MapShadedCells(table, taxonomy);
                        Logger.log.Debug("Shaded cells for " + table.Code + " extracted");
                    }
                }
            }
            
            // Results live only on the tables, so callers must read table.TableShadedCells rather
            // than the return value.
            return null;
        }

        private void MapShadedCells(Table table, Taxonomy taxonomy)
        {
            // The key must be built the same way as the dictionary keys. A table with no entry
            // keeps its current TableShadedCells unchanged.
            int shadedDictKey = this._hashCodeHelper.GetHashCode(taxonomy.dbID, table.dbID);
            if (!this.shadedCellsDict.ContainsKey(shadedDictKey))
                return;
            HashSet<mShadedCell> tableCells = this.shadedCellsDict[shadedDictKey];

            Dictionary<int, ExtendedCell> shadedList = new Dictionary<int, ExtendedCell>();

            foreach (var shadedCell in tableCells)
            {
                int ordinateID = shadedCell.OrdinateID;
                bool isAbstract = shadedCell.IsAbstract;
                // The dictionary indexer throws KeyNotFoundException if a row's ordinate ID was
                // not loaded into ShadedPositions.
                Ordinate ordinate = this._modelDependencies.ShadedPositions[shadedCell.OrdinateID];
                HandleFoundPosition(shadedList, shadedCell.ID, ordinate, isAbstract);
            }

            // Example: cell 7 with a non-abstract row on ordinate A and an abstract row on
            // ordinate B ends with hasAbstract true, so cell 7 is left out entirely.
            var result = shadedList.Where(el => !el.Value.hasAbstract).Select(el => el.Value);
            List<TableShadedCell> cells = new List<TableShadedCell>();
            foreach (var cell in result)
            {
                cell.Positions.AddRange(table.TableComponents.Where(ax => ax is OpenAxis || ax is SemiOpenAxis).Cast<ICellPosition>());

                // The cell gets the same list instance as the accumulator, not a copy.
                cell.Cell.Positions = cell.Positions;
                cells.Add(cell.Cell);
            }

            // Replaces the whole list. If every cell was abstract, the list is empty, so the Any()
            // check in Extract lets a later call map this table again.
            table.TableShadedCells = cells;
        }
        
        /// <summary>
        /// Per-cell accumulator that collects the cell's positions and whether any of its rows is
        /// abstract.
        /// </summary>
        private class ExtendedCell
        {
            public ExtendedCell()
            {
                this.Positions = new List<ICellPosition>();
                this.Cell = new TableShadedCell();
                this.hasAbstract = false;
            }

            public TableShadedCell Cell { get; set; }

            public int ID { get; set; }

            public List<ICellPosition> Positions { get; set; }

            public bool hasAbstract;
        }

        /// <summary>
        /// Depth-first search through ordinates and their ChildOrdinates that returns the first
        /// ordinate whose dbID equals ID, or null if none matches.
        /// </summary>
        private Ordinate FindOrdinate(IEnumerable<Ordinate> ordinates, int ID)
        {
            foreach (var ord in ordinates)
            {
                if (ord.dbID == ID)
                {
                    return ord;
                }
                else if (ord.ChildOrdinates.Any())
                {
                    var childOrd = FindOrdinate(ord.ChildOrdinates, ID);
                    if (childOrd != null)
                        return childOrd;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds one position to the accumulator for cellID, creating it on first sight. Once a
        /// single row is abstract, the OR keeps hasAbstract true for that cell.
        /// </summary>
        private void HandleFoundPosition(Dictionary<int, ExtendedCell> shadedList, int cellID, ICellPosition element, bool isAbstract)
        {            
            if (shadedList.ContainsKey(cellID))
            {
                var found = shadedList[cellID];
                found.Positions.Add(element);
                found.hasAbstract |= isAbstract;
            }
            else
            {
                var newItem = new ExtendedCell();
                newItem.Positions.Add(element);
                newItem.hasAbstract |= isAbstract;
                shadedList[cellID] = newItem;
            }
        }
    }
}
