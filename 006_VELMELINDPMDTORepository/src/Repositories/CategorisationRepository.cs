/*
 * Resolves the explicit and metric categorisations that apply to an ordinate by walking up its
 * axis hierarchy, so that ancestor ordinates pass their categorisations down and those nearer the
 * ordinate override them. GetInheritedOrdinates builds the root-to-ordinate chain from the
 * ordinate repository's data. The public methods then flatten or search that chain, and the cell
 * overload combines the results for each of the cell's ordinates.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class CategorisationRepository : ICategorisationRepository
    {
        private readonly IOrdinateRepository _ordinateRepository;
        private readonly ICellRepository _cellRepository;

        public CategorisationRepository(
            IOrdinateRepository ordinateRepository,
            ICellRepository cellRepository)
        {
            _ordinateRepository = ordinateRepository;
            _cellRepository = cellRepository;
        }


        public IEnumerable<IExplicitCategorisation> GetCategorisations(OrdinateCode ordinateCode)
        {
            var inheritedCategorisationsGrouped = GetInheritedCategorisations(ordinateCode).GroupBy(x => x.ExplicitDimensionCode);

            // GroupBy keeps the chain's root-to-ordinate order inside each group, so Last takes
            // the deepest categorisation; if root R and ordinate O both categorise dimension D,
            // O's entry is returned.
            return inheritedCategorisationsGrouped.Select(x => x.Last());
        }

        public IEnumerable<IExplicitCategorisation> GetCategorisations(TableCellCode tableCellCode)
        {
            // Results for the cell's ordinates are concatenated without further grouping, so a
            // dimension categorised on two of its ordinates appears twice.
            return _cellRepository.GetByCode(tableCellCode).OrdinateCodes.SelectMany(x => GetCategorisations(x));
        }

        public IMetricCategorisation GetMetricCategorisation(OrdinateCode ordinateCode)
        {
            // LastOrDefault picks the metric nearest the ordinate, giving null when no ordinate in
            // the chain carries one.
            var requiredOrdinate = GetInheritedOrdinates(ordinateCode).LastOrDefault(x => x.MetricCategorisation != null);

            return requiredOrdinate?.MetricCategorisation;
        }

        private IEnumerable<IExplicitCategorisation> GetInheritedCategorisations(OrdinateCode ordinateCode)
        {
            return GetInheritedOrdinates(ordinateCode).SelectMany(x => x.DimensionalCategorizations);
        }

        private IReadOnlyList<IOrdinate> GetInheritedOrdinates(OrdinateCode ordinateCode)
        {
            var inheritedOrdinates = new List<IOrdinate>();


            var axisOrdinates = _ordinateRepository.GetByParent(ordinateCode.AxisCode);
            var currentOrdinate = _ordinateRepository.GetByCode(ordinateCode);

            inheritedOrdinates.Add(currentOrdinate);

            while (true)
            {
                // SingleOrDefault throws if two ordinates of the axis list the same child; finding
                // no parent ends the climb at the root.
                var parentOrdinate = axisOrdinates.SingleOrDefault(x => x.ChildOrdinateCodes.Contains(inheritedOrdinates.Last().OrdinateCode));
                if (parentOrdinate == null)
                {
                    break;
                }

                inheritedOrdinates.Add(parentOrdinate);
            }

            // Reversed so the root comes first and the requested ordinate last, which the
            // Last-based choices above rely on.
            inheritedOrdinates.Reverse();

            return inheritedOrdinates;
        }
    }
}
