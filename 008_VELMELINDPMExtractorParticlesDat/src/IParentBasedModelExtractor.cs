/*
 * Adds a way to list all mapped children of a parent id to the single-id lookup.
 */
using System.Collections.Generic;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase;

public interface IParentBasedModelExtractor<in TParentID, in TID, out TReturnedType> :
    IModelExtractor<TID, TReturnedType> where TReturnedType : IExternalPropertiesProvider
{
    IEnumerable<TReturnedType> GetMappedChildren(TParentID parentID);
}
