/*
 * Builds a concept for a given code from a data reader's row.
 */
using System.Data;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;

public interface IConceptProxyFactory<TCode>
{
    IConcept<TCode> GetConcept(TCode code, IDataReader dataReader);
}
