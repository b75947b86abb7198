/*
 * Base of every fact: a metric QName reported under a context id, with a boxed value and a fact
 * type. UID is a lazy hash of value text, type, metric and context id, and drives Equals and
 * GetHashCode. MetricAddressMappingUID hashes the metric string alone, so all facts of one metric
 * share it. Subclasses extend the chain by overriding GetHashCodeValueChain.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Numerics;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public class FactBase : IUniqueIdentifier
	{
		private readonly Lazy<BigInteger> _uid;
		private readonly Lazy<BigInteger> _metricAddressMappingUID;

		protected FactBase(string contextId, DPM.Model.Codes.QName metric, object value, FactType factType, IHashCodeUtility hashCodeUtility)
		{
			MetricQName = metric;
			ContextId = contextId;
			Metric = $"{metric.Prefix}:{metric.LocalName}";
			Value = value;
			FactType = factType;
			_uid = new Lazy<BigInteger>(() => hashCodeUtility.GetBigIntegerHashCode(GetHashCodeValueChain()));
			_metricAddressMappingUID = new Lazy<BigInteger>(() => hashCodeUtility.GetBigIntegerHashCode(Metric));
		}

		public object Value { get; }

		public FactType FactType { get; }

		public BigInteger UID => _uid.Value;

		public BigInteger MetricAddressMappingUID => _metricAddressMappingUID.Value;

		public string ContextId { get; }

		public string Metric { get; }

		public DPM.Model.Codes.QName MetricQName { get; }

		public override bool Equals(object? obj) => obj is FactBase other && UID == other.UID;

		public override int GetHashCode() => UID.GetHashCode();

		/// <summary>
		/// A null value, or a null ToString result, hashes as empty text.
		/// </summary>
		protected virtual IEnumerable<string> GetHashCodeValueChain() => new[]
		{
			Value?.ToString() ?? string.Empty,
			FactType.ToString(),
			Metric,
			ContextId
		};

		public override string ToString() => Metric;
	}
}
