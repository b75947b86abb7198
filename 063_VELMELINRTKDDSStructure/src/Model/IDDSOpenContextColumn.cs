namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines a context column of an open axis, whose values are not a fixed member list
    /// </summary>
    public interface IDDSOpenContextColumn : IDDSContextColumn
    {
    }
}
