/*
 * Turns the ordinates of closed axes in the reporting requirements into DTOs. Each DTO carries the
 * identifying codes of its framework, taxonomy, table and axis. GetAll walks every framework,
 * taxonomy, table and closed axis, flattens the ordinate trees and caches the result for
 * GetByCode. GetChildOrdinates and GetRootClosedAxisOrdinates resolve a single axis through the
 * helper chain of framework, taxonomy, table and axis, each searched inside the one before it.
 * They return either one ordinate's direct children or an axis's top-level ordinates, mapped
 * afresh on each call.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class OrdinateRepository : RepositoryBase, IOrdinateRepository
    {
        private OrdinateMapper mapper = new OrdinateMapper();

        public OrdinateRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) { }

        /// <summary>
        /// Null until the first GetAll call; once built, the list is reused for later calls.
        /// </summary>
        private IReadOnlyCollection<IOrdinate> allOrdinates = null;

        /// <summary>
        /// Gets all Ordinates
        /// </summary>
        /// <returns>The Ordinates</returns>
        public IReadOnlyCollection<IOrdinate> GetAll()
        {
            if (allOrdinates != null) return allOrdinates;
            var retValue = new List<IOrdinate>();
            foreach (var framework in ModelContainer.ReportingRequirements.Frameworks)
                foreach (var taxonomy in framework.Taxonomies)
                    foreach (var table in taxonomy.Tables)
                        foreach (var axis in table.TableComponents.Where(x => x is ClosedAxis))
                            retValue.AddRange(GetOrdinatesCollectionDTO((axis as ClosedAxis).Ordinates, framework, taxonomy, table, axis));
            allOrdinates = retValue.AsReadOnly();
            return allOrdinates;
        }

        /// <summary>
        /// Gets the Ordinate by code
        /// </summary>
        /// <param name="code">the code</param>
        /// <returns>The Ordinates</returns>
        public IOrdinate GetByCode(FraTaxTabAxisCode code)
        {
            // A duplicate code makes SingleOrDefault throw InvalidOperationException, and no match
            // leads to OrdinateNotFoundException.
            var retValue = GetAll().SingleOrDefault(x => x.Code == code);
            if (retValue == null) throw new OrdinateNotFoundException();
            return retValue;
        }

        /// <summary>
        /// Gets the Ordinate children
        /// </summary>
        /// <param name="ordinateCode">the code of the parent Ordinate</param>
        /// <param name="rowColumnCode">rowcolumncode of the children</param>
        /// <returns>The Ordinates</returns>
        public IReadOnlyCollection<IOrdinate> GetChildOrdinates(FraTaxTabAxisCode ordinateCode, string rowColumnCode)
        {
            // The code's Framework, Taxonomy, Table and Axis fields are resolved in turn, each
            // within the result of the previous step, before the ordinate itself is looked up.
            var framework = dpmHelper.GetFramework(ordinateCode.FrameworkCode, ordinateCode.FrameworkOwner, ordinateCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            var taxonomy = dpmHelper.GetTaxonomy(ordinateCode.TaxonomyCode, ordinateCode.TaxonomyOwner, ordinateCode.TaxonomyRelease, framework);
            var table = dpmHelper.GetTable(ordinateCode.TableCode, ordinateCode.TableOwner, ordinateCode.TableRelease, taxonomy);
            var axis = dpmHelper.GetAxis(ordinateCode.AxisCode, ordinateCode.AxisOwner, ordinateCode.AxisRelease, table);
            // rowColumnCode goes to the helper together with the code's concept fields to locate
            // the parent ordinate whose children are returned.
            var ordinate = dpmHelper.GetOrdinate(ordinateCode.ConceptCode, rowColumnCode, ordinateCode.ConceptOwner, ordinateCode.Release, axis as ClosedAxis);
            var retValue = new List<IOrdinate>();
            // Only direct children are mapped; grandchildren are not included.
            foreach (var childOrdinate in ordinate.ChildOrdinates)
                retValue.Add(mapper.Map(childOrdinate, framework.Code, framework.Owner.Code, framework.Release
                    , taxonomy.Code, taxonomy.Version, taxonomy.Owner.Code, taxonomy.Release
                    , table.Code, table.Owner.Code, table.Release
                    , axis.Code, axis.Owner.Code, axis.Release
                ));
            return retValue.AsReadOnly();
        }


        /// <summary>
        /// Gets the Ordinates
        /// </summary>
        /// <param name="axisCode">the axis code</param>
        /// <returns>The Ordinates</returns>
        public IReadOnlyCollection<IOrdinate> GetRootClosedAxisOrdinates(FraTaxTabCode axisCode)
        {
            var framework = dpmHelper.GetFramework(axisCode.FrameworkCode, axisCode.FrameworkOwner, axisCode.FrameworkRelease, ModelContainer.ReportingRequirements);
            var taxonomy = dpmHelper.GetTaxonomy(axisCode.TaxonomyCode, axisCode.TaxonomyOwner, axisCode.TaxonomyRelease, framework);
            var table = dpmHelper.GetTable(axisCode.TableCode, axisCode.TableOwner, axisCode.TableRelease, taxonomy);
            // The axis is identified by the code's own ConceptCode, ConceptOwner and Release.
            var axis = dpmHelper.GetAxis(axisCode.ConceptCode, axisCode.ConceptOwner, axisCode.Release, table);
            // If the axis is not a ClosedAxis, the as-cast gives null and reading Ordinates
            // throws. Passing true keeps only the top level.
            return GetOrdinatesCollectionDTO((axis as ClosedAxis).Ordinates, framework, taxonomy, table, axis, true);
        }

        /// <summary>
        /// Maps each ordinate and, unless onlyRoot is set, recurses into its children. With roots
        /// R1 (children C1, C2) and R2, false yields R1, C1, C2, R2 and true yields R1, R2.
        /// </summary>
        private IReadOnlyCollection<IOrdinate> GetOrdinatesCollectionDTO(IEnumerable<Ordinate> ordinates
                , Framework framework, Taxonomy taxonomy, Table table, Axis axis, bool onlyRoot = false)
        {
            var retValue = new List<IOrdinate>();
            foreach (var ordinate in ordinates)
            {
                retValue.Add(mapper.Map(ordinate, framework.Code, framework.Owner.Code, framework.Release
                    , taxonomy.Code, taxonomy.Version, taxonomy.Owner.Code, taxonomy.Release
                    , table.Code, table.Owner.Code, table.Release
                    , axis.Code, axis.Owner.Code, axis.Release
                ));

                // The recursive call leaves onlyRoot at its default of false, so the full depth is
                // always walked below each root.
                if (!onlyRoot)
                    retValue.AddRange(GetOrdinatesCollectionDTO(ordinate.ChildOrdinates, framework, taxonomy, table, axis));
            }

            return retValue.AsReadOnly();
        }

    }
}
