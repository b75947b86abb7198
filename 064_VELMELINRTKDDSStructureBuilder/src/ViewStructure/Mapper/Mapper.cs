/*
 * Base class for concept-to-element mappers; MapCommon copies a concept's labels (Item1) and
 * descriptions (Item2) into new dictionaries, so edits to them leave the concept's own maps
 * untouched.
 */
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.DPM.DTO.Model;
using System;
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{ 
    class Mapper<El,Con> where El: Element where Con:IConceptBase
    {
        protected Tuple<Dictionary<string, string>, Dictionary<string, string>> MapCommon(Con concept)
        {
            var labels = new Dictionary<string, string>(concept.Label);
            var descriptions = new Dictionary<string, string>(concept.Description);
            return Tuple.Create(labels, descriptions);
        }
    }
}
