/*
 * Holds the owner, label and release extractors and builds a new ConceptProxy from the reader's
 * current row on each GetConcept call, with no caching.
 */
using System.Data;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;

public sealed class ConceptProxyFactory<TCode>(
    IModelExtractor<int, IOwner> ownerExtractor,
    IParentBasedModelExtractor<int, (int conceptId, int languageId, string role, int ownerId), ILabel> labelExtractor,
    IModelExtractor<int, IRelease> releaseExtractor) : IConceptProxyFactory<TCode>
{
    public IConcept<TCode> GetConcept(TCode code, IDataReader dataReader)
    {
        return new ConceptProxy<TCode>(code, dataReader, ownerExtractor, releaseExtractor, labelExtractor);
    }
}
