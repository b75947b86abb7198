/*
 * Numeric fact base adding a decimals count and a unit, with the type fixed to Number.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public abstract class NumberFact : FactBase
	{
		protected NumberFact(string contextId, DPM.Model.Codes.QName metric, object value, int @decimal, DPM.Model.Codes.QName unit, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, FactType.Number, hashCodeUtility)
		{
			Decimal = @decimal;
			UnitQName = unit;
			Unit = $"{unit.Prefix}:{unit.LocalName}";
		}

		public int Decimal { get; }
		public string Unit { get; }
		public DPM.Model.Codes.QName UnitQName { get; }

		/// <summary>
		/// Decimals and unit follow the base chain, e.g. value, "Number", metric, context id, "2",
		/// "p:u"; facts that differ only in unit or decimals get distinct UIDs.
		/// </summary>
		protected override IEnumerable<string> GetHashCodeValueChain()
			=> base.GetHashCodeValueChain()
				.Concat(new[]
				{
					Decimal.ToString(),
					Unit
				});
	}
}
