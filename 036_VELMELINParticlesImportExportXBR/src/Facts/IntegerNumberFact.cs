/*
 * Number fact for whole values held as long; the typed Value shadows the boxed base copy, while
 * decimals and unit still enter the UID.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public sealed class IntegerNumberFact : NumberFact
	{
		public IntegerNumberFact(string contextId, DPM.Model.Codes.QName metric, long value, int @decimal, DPM.Model.Codes.QName unit, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, @decimal, unit, hashCodeUtility)
		{
			Value = value;
		}

		public new long Value { get; }
	}
}
