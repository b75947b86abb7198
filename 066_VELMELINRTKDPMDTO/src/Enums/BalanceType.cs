namespace VELMELIN.RTK.DPM.DTO.Enums
{
    /// <summary>
    /// Possible Metric Balance Types
    /// </summary>
    public enum BalanceType
    {
        /// <summary>
        /// Metrics leave BalanceType null when a balance type does not apply.
        /// </summary>
        DEBIT,
        CREDIT
    }

}
