namespace VELMELIN.RTK.DPM.DTO.Enums
{
    /// <summary>
    /// Possible Metric Data Types
    /// </summary>
    public enum DataType
    {
        BOOLEAN,
        DATE,
        DECIMAL,
        ENUMERATION,
        INTEGER,
        MONETARY,
        PERCENTAGE,
        STRING,
        /// <summary>
        /// TRUE stands beside BOOLEAN as its own type; keep both distinct.
        /// </summary>
        TRUE,
        URI
    }
}
