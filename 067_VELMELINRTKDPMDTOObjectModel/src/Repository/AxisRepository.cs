/*
 * Exposes the axes of reporting tables as DTOs built by AxisMapper from the model held in the
 * shared DataModelContainer. GetAll walks every framework, taxonomy and table and maps each table
 * component, caching the read-only result so later calls and GetByCode reuse it. GetTableAxes
 * resolves one table through dpmHelper and maps its components afresh without touching that cache.
 */
using VELMELIN.OLDDPM.Model;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using Framework = VELMELIN.OLDDPM.Model.Framework;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class AxisRepository : RepositoryBase, IAxisRepository
    {
        AxisMapper mapper = new AxisMapper();

        public AxisRepository(DataModelContainer dataModelContainer) : base(dataModelContainer)
        {

        }

        /// <summary>
        /// Null until the first GetAll call; once set it is never rebuilt, so later changes to the
        /// container's frameworks are not reflected.
        /// </summary>
        IReadOnlyCollection<IAxis> allAxes = null;

        public IReadOnlyCollection<IAxis> GetAll()
        {

            if (allAxes != null) return allAxes;

            var axes = new List<IAxis>();

            foreach (var framework in ModelContainer.ReportingRequirements.Frameworks)
            {
                foreach (var taxonomy in framework.Taxonomies)
                {
                    foreach (var table in taxonomy.Tables)
                    {
                        foreach (var axis in table.TableComponents)
                        {
                            var dtoAxis = mapper.Map(framework, taxonomy, table, axis);
                            axes.Add(dtoAxis);
                        }
                    }
                }
            }

            allAxes = axes.AsReadOnly();
            return allAxes;
        }

        public IAxis GetByCode(FraTaxTabCode code)
        {
            // SingleOrDefault yields null for no match, which becomes AxisNotFoundException below,
            // and throws InvalidOperationException if two cached axes share the code.
            var axis = GetAll().SingleOrDefault(x => x.Code == code);

            if (axis == null)
                throw new AxisNotFoundException();

            return axis;
        }

        public IReadOnlyCollection<IAxis> GetTableAxes(FraTaxCode code)
        {
            // The code's framework fields, then taxonomy fields, then its own concept fields
            // narrow down to one table, each lookup feeding the next.
            Framework framework = dpmHelper.GetFramework(code.FrameworkCode, code.FrameworkOwner, code.FrameworkRelease, ModelContainer.ReportingRequirements);
            var taxonomy = dpmHelper.GetTaxonomy(code.TaxonomyCode, code.TaxonomyOwner, code.TaxonomyRelease, framework);
            var table = dpmHelper.GetTable(code.ConceptCode, code.ConceptOwner, code.Release, taxonomy);

            var axes = new List<IAxis>();

            foreach (var axis in table.TableComponents)
                axes.Add(mapper.Map(framework, taxonomy, table, axis));

            return axes.AsReadOnly();
        }
    }
}
