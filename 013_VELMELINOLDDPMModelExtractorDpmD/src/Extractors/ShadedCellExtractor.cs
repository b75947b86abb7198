using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.DAL.Connector;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors
{
    /// <summary>
    /// Represents an extractor that handles "shaded cells".
    /// <para> 
    ///     Sometimes it is required that for a table, some of its cells are highlighted, 
    ///     the reason being in the fact that only the cells for which the corresponding coordinates are present could contains values.
    /// </para>
    /// The source represents shading on table cells either as for an abstract header, either as a plan header or cell.
    /// </summary>
    public class ShadedCellExtractor : T4UExtractor, IExtractor<TableShadedCell>
    {
        /// <summary>
        /// Shaded cell rows keyed by the combined taxonomy and table hash; each row ties one cell
        /// ID to one ordinate.
        /// </summary>
        private Dictionary<int, HashSet<mShadedCell>> shadedCellsDict;

        private HashCodeHelper _hashCodeHelper = new HashCodeHelper();

        /// <summary>
        /// Collects every position of one cell while the rows are read, and records whether any of
        /// them is abstract.
        /// </summary>
        class ExtendedCell
        {
            public ExtendedCell()
            {
                Positions = new List<ICellPosition>();
                Cell = new TableShadedCell();
                hasAbstract = false;
            }
            public bool hasAbstract;
            public TableShadedCell Cell { get; set; }
            public int ID { get; set; }
            public List<ICellPosition> Positions { get; set; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbConnection"> the structure through which we communicate with our data source </param>
        /// <param name="modelContainer"> the current data model container </param>
        public ShadedCellExtractor(IDatabase dbConnection, DataModelContainer modelContainer, IQuerySet queries, ModelDependencies modelDependencies) 
            : base(dbConnection, modelContainer, queries, modelDependencies)
        {
            // All shaded cell rows are loaded once here, so Extract reads no more from the
            // database.
            shadedCellsDict = _dataReaderHelper.CreateDictOfSets<mShadedCell>(_sqlite.ExecuteReader(queries.ShadedCellsQuery));
        }

        /// <summary>
        /// This method constructs shaded cells objects out of the sqlite database source for all tables from their respective taxonomies.
        /// </summary>
        /// <returns> the complete collection of all shaded cells, for all tables from their respective taxonomies </returns>
        public IEnumerable<TableShadedCell> Extract()
        {
            // Fills TableShadedCells on each table as a side effect; the return value is always
            // null.
            foreach (Framework framework in _modelContainer.ReportingRequirements.Frameworks)
            {
                foreach (Taxonomy taxonomy in framework.Taxonomies)
                {
                    foreach (Table table in taxonomy.Tables)
                    {
                        // A table that already has shaded cells is skipped, so a table reached
                        // through more than one taxonomy is mapped only once.
                        if (!table.TableShadedCells.Any())
                        {
                            MapShadedCells(table, taxonomy);
                            Logger.log.Debug("Shaded cells for " + table.Code + " extracted");
                        }
                        else
                        {
                            Logger.log.Debug("Shaded cells for " + table.Code + " omitted - alredy done");
                        }
                    }
                }
            }
            return null;
        }


        private void MapShadedCells(Table table, Taxonomy taxonomy)
        {

            // Must combine the IDs the same way the dictionary keys were built, or every lookup
            // misses.
            var hashCode = _hashCodeHelper.GetHashCode(taxonomy.dbID, table.dbID);

            if(!shadedCellsDict.ContainsKey(hashCode))
            {
                // A table with no shaded rows keeps its current, empty, collection.
                return;
            }

            var cellsHashSet = shadedCellsDict[hashCode];

            IDictionary<int, ExtendedCell> shadedHierarchyList = new Dictionary<int, ExtendedCell>();

            
            foreach (var shadedCell in cellsHashSet)
            {
                var shadedNodeIsAbstract = shadedCell.IsAbstract;
                // Throws KeyNotFoundException if the ordinate ID is missing from ShadedPositions.
                Ordinate shadedNodeOrdinate = _modelDependencies.ShadedPositions[shadedCell.OrdinateID];
                HandleFoundPosition(shadedHierarchyList, shadedCell.ID, shadedNodeOrdinate, shadedNodeIsAbstract);
            }

            List<TableShadedCell> shadedCellList = new List<TableShadedCell>();
            // A cell with even one abstract position is dropped entirely, since an abstract header
            // cannot hold a value.
            foreach (var shadedNode in shadedHierarchyList.Where(el => !el.Value.hasAbstract).Select(el => el.Value))
            {
                // Open and semi-open axes have no fixed ordinates, so each kept cell takes them as
                // extra positions after its fixed ones.
                shadedNode.Positions.AddRange(table.TableComponents.Where(ax => ax is OpenAxis || ax is SemiOpenAxis).Cast<ICellPosition>());

                shadedNode.Cell.Positions = shadedNode.Positions;
                shadedCellList.Add(shadedNode.Cell);
                
            }

            table.TableShadedCells = shadedCellList;

        }

        /// <summary>
        /// Depth-first search through the ordinate tree; returns the first match by dbID, or null
        /// if none.
        /// </summary>
        private Ordinate FindOrdinate(IEnumerable<Ordinate> ordinates, int ID)
        {
            foreach (var ordinate in ordinates)
            {
                if (ordinate.dbID == ID) return ordinate;
                if (ordinate.ChildOrdinates.Any())
                {
                    var ret = FindOrdinate(ordinate.ChildOrdinates, ID);
                    if (ret != null) return ret;
                }

            }
            return null;
        }

        /// <summary>
        /// Rows with the same cell ID merge into one cell: positions accumulate, and the abstract
        /// flag, once set, stays set.
        /// </summary>
        private void HandleFoundPosition(IDictionary<int, ExtendedCell> shadedList, int cellID, ICellPosition element, bool isAbstract)
        {
            if (shadedList.ContainsKey(cellID)) 
            {
                ExtendedCell cell = shadedList[cellID];
                cell.Positions.Add(element);
                cell.hasAbstract |= isAbstract;
            }
            else
            {
                ExtendedCell cell = new ExtendedCell();
                cell.Positions.Add(element);
                cell.hasAbstract |= isAbstract;
                shadedList[cellID] = cell;
            }
        }
    }
}
