namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// The categorisation of a closed header element by its metric.
	/// </summary>
	public interface IMetricCategorisation : IClosedHeaderElementCategorisation
	{
	}
}
