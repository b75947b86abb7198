/*
 * Fact whose value is a QName; the typed Value shadows the boxed base one, and the UID chain uses
 * whatever text the QName's ToString yields.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public sealed class QNameFact : FactBase
	{
		public QNameFact(string contextId, DPM.Model.Codes.QName metric, DPM.Model.Codes.QName value, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, FactType.QName, hashCodeUtility)
		{
			Value = value;
		}

		public new DPM.Model.Codes.QName Value { get; }
	}
}
