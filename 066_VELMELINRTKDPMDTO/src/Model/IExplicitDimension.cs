namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Explicit Dimension details.
    /// </summary>
    public interface IExplicitDimension : IDimension
    {
    }
}
