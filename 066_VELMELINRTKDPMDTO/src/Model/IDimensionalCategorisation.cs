namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Marker for the dimensional categorisations (explicit, typed, semi open).
    /// </summary>
    public interface IDimensionalCategorisation
    {
    }
}
