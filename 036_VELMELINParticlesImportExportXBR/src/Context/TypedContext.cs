/*
 * Typed dimension element carrying the raw value object and its string form; only the string
 * enters UID.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Context
{
	public sealed class TypedContext : ContextElement
	{
		public TypedContext(DPM.Model.Codes.QName dimensionQName, DPM.Model.Codes.QName domainQName, object? valueObject, string valueString, IHashCodeUtility hashCodeUtility, bool isNull)
			: base(dimensionQName, valueString, ContextType.Typed, hashCodeUtility)
		{
			DomainQName = domainQName;
			IsNull = isNull;
			ValueObject = valueObject;
		}

		public object? ValueObject { get; }
		public DPM.Model.Codes.QName DomainQName { get; }
		/// <summary>
		/// Replaces the base rule with the flag passed in, so a typed element is not null by type
		/// alone.
		/// </summary>
		public override bool IsNull { get; }

		/// <summary>
		/// Only the dimension is used, so all typed values of one dimension share one
		/// address-mapping UID.
		/// </summary>
		public override IEnumerable<string> GetContextAddressMappingValueChain() => new[]
		{
			Dimension
		};
	}
}
