/*
 * Flattens the ordinate trees of closed table axes into lists, grouped by orientation (columns,
 * rows, sheets) and keyed per table by concept code. Each list entry links to its parent and
 * records its depth, starting at 1 for roots. The Get*Ordinates methods later walk those parent
 * links to write every level's label into a BFTRow. Trees are built by querying the ordinate
 * repository for root ordinates and then recursively for children.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.Particles.WebAPI.Services.BFTService.Models;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.Helpers
{
    internal class OrdinateHelper
    {
        /// <summary>
        /// All three orientations are always present in the result, each with a possibly empty
        /// list.
        /// </summary>
        public IReadOnlyDictionary<AxisOrientation, IEnumerable<OrdinateParentMapping>> GetClosedOrdinateFlatMappings(
            IReadOnlyCollection<IAxis> axes, IOrdinateRepository ordinateRepository)
        {
            var resultMapping = new Dictionary<AxisOrientation, IEnumerable<OrdinateParentMapping>>();

            var xOrdinates = new List<OrdinateParentMapping>();
            // Each call fills its own list through the out-style flatMapping argument.
            this.GetFlatMapping(axes, AxisOrientation.COLUMNS, xOrdinates, ordinateRepository);
            resultMapping.Add(AxisOrientation.COLUMNS, xOrdinates);

            var yOrdinates = new List<OrdinateParentMapping>();
            this.GetFlatMapping(axes, AxisOrientation.ROWS, yOrdinates, ordinateRepository);
            resultMapping.Add(AxisOrientation.ROWS, yOrdinates);

            var zOrdinates = new List<OrdinateParentMapping>();
            this.GetFlatMapping(axes, AxisOrientation.SHEETS, zOrdinates, ordinateRepository);
            resultMapping.Add(AxisOrientation.SHEETS, zOrdinates);

            return resultMapping;
        }

        /// <summary>
        /// Only closed axes of the requested orientation contribute. All their root ordinates are
        /// expanded in order into flatMapping.
        /// </summary>
        private void GetFlatMapping(IReadOnlyCollection<IAxis> axes, AxisOrientation axisType, List<OrdinateParentMapping> flatMapping, IOrdinateRepository ordinateRepository)
        {
            try
            {
                axes
                    .Where(x => x is IClosedAxis)
                    .Where(x => x.AxisType == axisType)
                    .SelectMany(x => ordinateRepository.GetRootClosedAxisOrdinates(x.Code))
                    .Select(x => new OrdinateParentMapping(null, x, 1))
                    .ToList()
                    .ForEach(y => GetChildParentMapping(ordinateRepository, y, flatMapping));
            }
            catch
            {
                // Any exception from the query is rethrown as NotImplementedException naming the
                // orientation, and the original exception is not attached.
                throw new System.NotImplementedException($"Multiple closed {axisType} axis");
            }
        }
        
        /// <summary>
        /// Walks from the ordinate up to its root through Parent, adding one X level per step. For
        /// example, an ordinate at level 3 adds levels 3, 2 and 1.
        /// </summary>
        public void GetXOrdinates(BFTRow bftRow, OrdinateParentMapping baseOrdinate)
        {
            bftRow.AddXLevel(baseOrdinate.Level, baseOrdinate.SerializedLabel);
            
            if (baseOrdinate.Parent != null)
            {
                GetXOrdinates(bftRow, baseOrdinate.Parent);
            }
        }
        
        /// <summary>
        /// Same upward walk as GetXOrdinates, but it writes Y levels.
        /// </summary>
        public void GetYOrdinates(BFTRow bftRow, OrdinateParentMapping baseOrdinate)
        {
            bftRow.AddYLevel(baseOrdinate.Level, baseOrdinate.SerializedLabel);

            if (baseOrdinate.Parent != null)
            {
                GetYOrdinates(bftRow, baseOrdinate.Parent);
            }
        }

        /// <summary>
        /// Depth-first pre-order: a node is added before its children. For example, a root A with
        /// children B and C, where B has child D, gives A(1), B(2), D(3), C(2).
        /// </summary>
        private void GetChildParentMapping(IOrdinateRepository ordinateRepository, OrdinateParentMapping baseOrdinate, List<OrdinateParentMapping> resultMapping)
        {
            resultMapping.Add(baseOrdinate);
            
            var childOrdinates = ordinateRepository.GetChildOrdinates(baseOrdinate.Current.Code, baseOrdinate.Current.RowColumnCode);
            foreach (var childOrdinate in childOrdinates)
            {
                var childMapping = new OrdinateParentMapping(baseOrdinate, childOrdinate, baseOrdinate.Level + 1);
                GetChildParentMapping(ordinateRepository, childMapping, resultMapping);
            }
        }

        /// <summary>
        /// One entry per table in the module, keyed by the table concept code. Dictionary.Add
        /// throws if two tables share a concept code.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyDictionary<AxisOrientation, IEnumerable<OrdinateParentMapping>>> GetTablesClosedOrdinateFlatMapping(
            IModule module, ITableRepository tableRepository, IAxisRepository axisRepository, IOrdinateRepository ordinateRepository)
        {
            var resultDict = new Dictionary<string, IReadOnlyDictionary<AxisOrientation, IEnumerable<OrdinateParentMapping>>>();
            
            foreach(ITable table in tableRepository.GetModuleTables(module.Code))
            {
                var tableAxes = axisRepository.GetTableAxes(table.Code);

                resultDict.Add(table.Code.ConceptCode, this.GetClosedOrdinateFlatMappings(tableAxes, ordinateRepository));
            }

            return resultDict;
        }
    }

    /// <summary>
    /// One node of a flattened ordinate tree: the ordinate, its parent node (null for a root) and
    /// its depth.
    /// </summary>
    internal class OrdinateParentMapping
    {
        public OrdinateParentMapping(OrdinateParentMapping parent, IOrdinate current, int level)
        {
            this.Parent = parent;
            this.Current = current;
            this.Level = level;
            // Uses "code - English label" when an "en" label exists, otherwise just the concept
            // code.
            this.SerializedLabel = Current.Label.ContainsKey("en") ?
                Current.Code.ConceptCode + " - " + Current.Label["en"]
                : current.Code.ConceptCode;
        }
        
        public OrdinateParentMapping Parent { get; }
        public IOrdinate Current { get; }
        public int Level { get; }
        public string SerializedLabel { get; }
    }
}
