/*
 * Contract for extractors that return a sequence of type Concept.
 */
using System.Collections.Generic;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces
{
    public interface IExtractor<Concept> where Concept : class
    {
        IEnumerable<Concept> Extract();
    }
}
