namespace VELMELIN.RTK.DPM.DTO.Enums
{
    /// <summary>
    /// The possible Metric Period Types
    /// </summary>
    public enum PeriodType
    {
        /// <summary>
        /// Metrics leave PeriodType null when a period type does not apply.
        /// </summary>
        STOCK,
        FLOW
    }

}
