/*
 * Base for one dimension and value pair inside a context. The dimension is stored as
 * "prefix:localName", and UID is a lazy hash of type, dimension and value that drives Equals and
 * GetHashCode. Subclasses supply the address-mapping chain. IsNull is true for every non-explicit
 * type unless a subclass overrides it.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Context
{
	public abstract class ContextElement : IUniqueIdentifier
	{
		private readonly Lazy<BigInteger> _uid;

		protected ContextElement(DPM.Model.Codes.QName dimensionQName, string value, ContextType contextType, IHashCodeUtility hashCodeUtility)
		{
			DimensionQName = dimensionQName;
			Dimension = $"{dimensionQName.Prefix}:{dimensionQName.LocalName}";
			Value = value;
			ContextType = contextType;
			_uid = new Lazy<BigInteger>(() => hashCodeUtility.GetBigIntegerHashCode(GetHashCodeValueChain()));
		}

		public abstract IEnumerable<string> GetContextAddressMappingValueChain();

		public ContextType ContextType { get; }
		public string Dimension { get; }
		public string Value { get; }
		public DPM.Model.Codes.QName DimensionQName { get; }
		public BigInteger UID
		{
			get
			{
				return _uid.Value;
			}
		}
		public virtual bool IsNull => ContextType != ContextType.Explicit;

		public override bool Equals(object? obj) => obj is ContextElement other && UID == other.UID;

		public override int GetHashCode() => UID.GetHashCode();

		public override string ToString() => $"{Dimension}({Value})";

		/// <summary>
		/// The order is type, then dimension, then value; Context reuses this chain, so changing it
		/// changes both element and context UIDs.
		/// </summary>
		internal IEnumerable<string> GetHashCodeValueChain() => new[]
		{
			ContextType.ToString(),
			Dimension,
			Value
		};
	}
}
