/*
 * Text attached to an item, tagged with a role, a language and an owner.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public interface ILabel : IExternalPropertiesProvider
{
	IOwner Owner { get; }
	string Role { get; }
	ILanguage Language { get; }
	string Text { get; }
}
