namespace VELMELIN.OLDDPM.Model.Interfaces
{
    /// <summary>
    /// Marks every kind of domain: explicit, typed and the metric domain.
    /// </summary>
    public interface IDomain
    {
    }
}
