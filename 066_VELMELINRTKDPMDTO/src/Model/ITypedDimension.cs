namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Typed Dimension details.
    /// </summary>
    public interface ITypedDimension : IDimension
    {
    }
}
