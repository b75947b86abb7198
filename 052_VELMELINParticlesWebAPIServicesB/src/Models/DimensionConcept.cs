/*
 * Holds a context dimension's label and code; ConvertToModelHelper sets Code to the Context column
 * name and Label to its mapped value.
 */
namespace VELMELIN.Particles.WebAPI.Services.BFTService.Models
{
   using VELMELIN.Particles.WebAPI.Services.BFTModels;

    /// <summary>
    /// A DImension axis model.
    /// </summary>
    internal class DimensionConcept : IDimensionConcept
    {
        public DimensionConcept(string label, string code)
        {
            Label = label;
            Code = code;
        }

        public string Label { get; set; }

        public string Code { get; set; }
    }
}
