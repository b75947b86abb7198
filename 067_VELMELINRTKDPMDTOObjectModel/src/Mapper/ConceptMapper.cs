/*
 * Copies a source concept's language-keyed labels and its description into a DTO concept. Any
 * dictionaries the target already held are replaced, and the same target instance is returned.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class ConceptMapper
    {
        public Model.ConceptBase Map(VELMELIN.OLDDPM.Model.Concept srcConcept, Model.ConceptBase dstConcept)
        {
            dstConcept.Label = new Dictionary<string, string>();
            dstConcept.Description = new Dictionary<string, string>();
            
            foreach (var label in srcConcept.Labels)
                dstConcept.Label.Add(label.Lang, label.Text);

            // The single description is filed under the first label's language, or under "en" when
            // there are no labels.
            if (srcConcept.Labels.Any())
                dstConcept.Description.Add(srcConcept.Labels.FirstOrDefault().Lang, srcConcept.Description);
            else
                dstConcept.Description.Add("en", srcConcept.Description);

            return dstConcept;
        }
    }
}
