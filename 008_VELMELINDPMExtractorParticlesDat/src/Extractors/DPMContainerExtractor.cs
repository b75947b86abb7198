/*
 * Builds a DPM container from two injected extractors: the dictionary container extractor supplies
 * the dictionary, and every framework returned by the framework extractor goes into a new
 * reporting requirements container. Each GetDPMContainer call asks both extractors again instead
 * of holding an earlier result.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors;

public class DPMContainerExtractor : IDPMContainerExtractor
{
    private readonly IAllObjectExtractor<IFramework> _frameworkExtractor;
    private readonly IDictionaryContainerExtractor _dictionaryContainerExtractor;

    public DPMContainerExtractor(
        IAllObjectExtractor<IFramework> frameworkExtractor,
        IDictionaryContainerExtractor dictionaryContainerExtractor)
    {
        _frameworkExtractor = frameworkExtractor;
        _dictionaryContainerExtractor = dictionaryContainerExtractor;
    }

    public IDPMContainer GetDPMContainer() =>
        new DPMContainer(
            _dictionaryContainerExtractor.GetDictionary(),
            new ReportingRequirementsContainer(_frameworkExtractor.GetAllObjects()));
}
