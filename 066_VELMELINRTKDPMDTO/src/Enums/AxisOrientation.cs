namespace VELMELIN.RTK.DPM.DTO.Enums
{
    /// <summary>
    /// Possible Axis Orientations in a DPM Table
    /// </summary>
    public enum AxisOrientation
    {
        /// <summary>
        /// Enum members have no explicit values, so reordering changes their numbers.
        /// </summary>
        ROWS,
        COLUMNS,
        SHEETS
    }
}
