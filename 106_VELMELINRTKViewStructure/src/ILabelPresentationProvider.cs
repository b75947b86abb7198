/*
 * Read-only labels for display, plus a sequence of strings exposed as CurrentLanguage.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure
{
	public interface ILabelPresentationProvider
	{
		string PresentationLabel { get; }
		string CurrentLanguageLabel { get; }
		IEnumerable<string> CurrentLanguage { get; }
	}
}
