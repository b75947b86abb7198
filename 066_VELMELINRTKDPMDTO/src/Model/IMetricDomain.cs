namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating the Metric Domain details.
    /// </summary>
    public interface IMetricDomain : IDomain
    {
    }
}
