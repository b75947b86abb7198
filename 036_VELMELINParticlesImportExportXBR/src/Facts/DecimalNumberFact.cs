/*
 * Number fact for decimal values; the typed Value shadows the boxed base copy, and since decimal's
 * ToString keeps scale, 1.0 and 1.00 give different UIDs.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public sealed class DecimalNumberFact : NumberFact
	{
		public DecimalNumberFact(string contextId, DPM.Model.Codes.QName metric, decimal value, int @decimal, DPM.Model.Codes.QName unit, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, @decimal, unit, hashCodeUtility)
		{
			Value = value;
		}

		public new decimal Value { get; }
	}
}
