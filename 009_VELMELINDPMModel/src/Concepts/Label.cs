/*
 * Immutable label whose language, text, role and owner are all fixed by the constructor.
 */
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

public sealed class Label : ExternalPropertiesProvider
	, ILabel
{
	public Label(ILanguage language, string text, string role, IOwner owner)
	{
		Language = language;
		Text = text;
		Role = role;
		Owner = owner;
	}

	public ILanguage Language { get; }

	public string Text { get; }

	public string Role { get; }

	public IOwner Owner { get; }

	/// <summary>
	/// For role "label", language "en", owner "Org" and text "Assets" this gives label[en - Org]:
	/// Assets; Owner must be non-null because its Name is read.
	/// </summary>
	public override string ToString()
	{
		return $"{Role}[{Language} - {Owner.Name}]: {Text}";
	}
}
