/*
 * Module concept keyed by a framework-taxonomy code, with a readable ToString.
 */
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class Module : Concept<FraTaxCode>, DTO.Model.IModule
    {
        public override string ToString()
        {
            // For example, taxonomy TX, version 2, code m1 and first label Main give "TX 2 - [M1]
            // Main".
            return Code.TaxonomyCode + " " + Code.TaxonomyVersion + " - [" + Code.ConceptCode.ToUpper() + "] " + Label.First().Value;
        }
    }
}
