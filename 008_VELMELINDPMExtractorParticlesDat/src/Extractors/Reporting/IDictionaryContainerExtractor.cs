/*
 * Returns the dictionary model object through a single call that takes no arguments.
 */
using VELMELIN.DPM.Model;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;

public interface IDictionaryContainerExtractor
{
    IDictionary GetDictionary();
}
