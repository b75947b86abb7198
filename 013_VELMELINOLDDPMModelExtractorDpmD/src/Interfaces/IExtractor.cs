/*
 * Produces a sequence of concepts, where Concept must be a reference type.
 */
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces
{
    public interface IExtractor<Concept> where Concept : class
    {
        IEnumerable<Concept> Extract();
    }
}
