namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating a categorisation made through a metric.
    /// </summary>
    public interface IMetricCategorisation : IExplicitDimensionalCategorisation
    {
    }
}
