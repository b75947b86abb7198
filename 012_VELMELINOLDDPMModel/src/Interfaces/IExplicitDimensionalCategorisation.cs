namespace VELMELIN.OLDDPM.Model.Interfaces
{
    /// <summary>
    /// A categorisation that restricts a dimension to explicit members.
    /// </summary>
    public interface IExplicitDimensionalCategorisation : IDimensionalCategorisation
    {
    }
}
