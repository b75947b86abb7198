/*
 * Maps the reporting requirements' frameworks to DTOs with FrameworkMapper. GetAll maps every
 * framework once and keeps the read-only list; GetByCode bypasses that cache, resolves one
 * framework through dpmHelper and maps it again on each call.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class FrameworkRepository : RepositoryBase, IFrameworkRepository
    {
        FrameworkMapper mapper = new FrameworkMapper();

        public FrameworkRepository(DataModelContainer dataModelContainer) : base(dataModelContainer)
        {

        }

        IReadOnlyCollection<IFramework> allFrameworks = null;

        public IReadOnlyCollection<IFramework> GetAll()
        {

            if (allFrameworks != null) return allFrameworks;

            var frameworks = new List<IFramework>();
            foreach (Framework framework in ModelContainer.ReportingRequirements.Frameworks)
                frameworks.Add(mapper.Map(framework));

            allFrameworks = frameworks.AsReadOnly();

            return allFrameworks;

        }

        public IFramework GetByCode(Code code)
        {
            // The lookup uses the code's concept code, owner and release; no null check follows,
            // so an unmatched code is left to dpmHelper and the mapper.
            Framework framework = dpmHelper.GetFramework(code.ConceptCode, code.ConceptOwner, code.Release, ModelContainer.ReportingRequirements);

            return mapper.Map(framework);
        }
    }
}
