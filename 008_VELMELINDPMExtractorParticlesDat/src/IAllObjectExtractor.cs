/*
 * Returns every object of one type as a sequence; the type parameter is covariant.
 */
using System.Collections.Generic;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase;

public interface IAllObjectExtractor<out TReturnedType>
{
    IEnumerable<TReturnedType> GetAllObjects();
}
