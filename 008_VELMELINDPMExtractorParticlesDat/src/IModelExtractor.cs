/*
 * Maps an id to one model object that must provide external properties.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase;

public interface IModelExtractor<in TID, out TReturnedType>
    where TReturnedType : IExternalPropertiesProvider
{
    TReturnedType GetMappedObject(TID id);
}
