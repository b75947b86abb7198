/*
 * A settable flag that marks an element for removal.
 */
namespace VELMELIN.RTK.ViewStructure
{
	public interface IRemovableElement
	{
		bool IsMarkedToRemove { get; set; }
	}
}
