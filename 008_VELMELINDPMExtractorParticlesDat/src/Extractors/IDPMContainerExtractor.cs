using VELMELIN.DPM.Model;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors;

/// <summary>
/// Builds the whole data-point model of the container.
/// </summary>
public interface IDPMContainerExtractor
{
    IDPMContainer GetDPMContainer();
}
