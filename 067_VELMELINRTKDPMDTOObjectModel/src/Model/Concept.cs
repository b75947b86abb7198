/*
 * Generic concept that adds a typed Code, settable only in this assembly, to the base data.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class Concept<CodeType> : ConceptBase, IConcept<CodeType> {
        public CodeType Code { get; internal set; }
    }
}
