/*
 * Holds the description, external codes and label shared by every concept, each as a
 * string-to-string dictionary; the setters are internal, so only this assembly fills them.
 */
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class ConceptBase : IConceptBase {
        public IDictionary<string, string> Description { get; internal set; }
        public IDictionary<string, string> ExternalCodes { get; internal set; }
        public IDictionary<string, string> Label { get; internal set; }
    }
}
