/*
 * Common metadata for a model item: labels, owner and release, plus nullable creation,
 * modification and validity dates.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public interface IConcept : IExternalPropertiesProvider
{
	DateTime? CreationDate { get; }
	IEnumerable<ILabel> Labels { get; }
	IOwner Owner { get; }
	IRelease Release { get; }
	DateTime? ModifiedOn { get; }
	DateTime? ValidFrom { get; }
	DateTime? ValidTo { get; }
}
