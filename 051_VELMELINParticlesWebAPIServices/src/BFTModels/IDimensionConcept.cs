/*
 * A dimension concept with a label and a code, used as keys in IBFTRow.DimensionConcepts.
 */
namespace VELMELIN.Particles.WebAPI.Services.BFTModels
{
    public interface IDimensionConcept
    {
        string Label { get; }

        string Code { get; }
    }
}
