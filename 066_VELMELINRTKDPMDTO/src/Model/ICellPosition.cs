namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Marker for what places a cell on a table axis (an ordinate, an open or a semi open axis).
    /// </summary>
    public interface ICellPosition
    {
    }
}
