/*
 * Text fact taking any object as its value; the UID uses its ToString, with null treated as empty
 * text.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public sealed class StringFact : FactBase
	{
		public StringFact(string contextId, DPM.Model.Codes.QName metric, object value, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, FactType.String, hashCodeUtility)
		{
		}
	}
}
