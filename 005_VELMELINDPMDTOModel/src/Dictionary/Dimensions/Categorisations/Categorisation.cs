/*
 * Empty abstract record implementing the model's categorisation interface for data transfer.
 */
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations
{
    /// <summary>
    /// As a record, instances of derived types compare by value, not reference.
    /// </summary>
    public abstract record Categorisation : ICategorisation
    {
    }
}
