using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	/// <summary>
	/// Represent header element for which exists fixed set of members
	/// to choose from.
	/// </summary>
	public interface IClosedHeaderElement : IHeaderElement
	{
		/// <summary>
		/// Returns value indicating whether header element is abstract header element.
		/// Abstract header element is a virtual element used to group other elements in hierarchy.
		/// It has no value (cannot be inserted).
		/// </summary>
		bool IsAbstractHeader { get; }

		/// <summary>
		/// Returns dimensional categorisations related to header element.
		/// </summary>
		IReadOnlyCollection<IDimensionMemberPair> DimensionalCategorisations { get; }

		/// <summary>
		/// Returns close header element's categorisation for metric dimension.
		/// </summary>
		IMetricCategorisation MetricCategorisation { get; }

		/// <summary>
		/// Returns all categorisation related to header element
		/// including categorisations from it ancestors.
		/// </summary>
		IReadOnlyCollection<IClosedHeaderElementCategorisation> CategorisationsWithInheritance { get; }

		/// <summary>
		/// Returns axis labels of header element.
		/// </summary>
		IDictionary<string, string> AxisLabel { get; }

		/// <summary>
		/// Returns axis label in current UI language.
		/// </summary>
		string CurrentLangAxisLabel { get; }

		/// <summary>
		/// Returns axis code of header element.
		/// </summary>
		string AxisCode { get; }
	}
}
