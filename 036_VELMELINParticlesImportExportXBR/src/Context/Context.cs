/*
 * Builds a context from its elements sorted by dimension string, so the same elements in any input
 * order give the same identity. Two lazy hashes exist: UID covers each element's type, dimension
 * and value; ContextAddressMappingUID covers each element's address-mapping chain. Equals and
 * GetHashCode rest on UID alone.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Context
{
	public sealed class Context : IUniqueIdentifier
	{
		private readonly Lazy<BigInteger> _uid;
		private readonly Lazy<BigInteger> _contextAddressMappingUID;

		public Context(IEnumerable<ContextElement> elements, IHashCodeUtility hashCodeUtility)
		{
			// Sorting fixes a stable order, and ToList takes a snapshot, so the lazy hashes always
			// see the same list.
			Elements = elements.OrderBy(x => x.Dimension).ToList();
			_uid = new Lazy<BigInteger>(() => hashCodeUtility.GetBigIntegerHashCode(Elements.Select(x => string.Join("|", x.GetHashCodeValueChain()))));
			_contextAddressMappingUID = new Lazy<BigInteger>(() => hashCodeUtility.GetBigIntegerHashCode(Elements.Select(x => string.Join("|", x.GetContextAddressMappingValueChain()))));
		}

		public IEnumerable<ContextElement> Elements { get; }

		public BigInteger UID => _uid.Value;

		public BigInteger ContextAddressMappingUID => _contextAddressMappingUID.Value;

		public override bool Equals(object? obj) => obj is Context other && UID == other.UID;

		public override int GetHashCode() => UID.GetHashCode();

		public override string ToString() => string.Join("|", Elements);
	}
}
