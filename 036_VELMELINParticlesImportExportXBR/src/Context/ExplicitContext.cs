/*
 * Explicit dimension element whose value is the member written as "prefix:localName"; the member
 * QName is also kept. Its address-mapping chain holds dimension and value, so different members
 * map apart.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Diagnostics;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Context
{
	public class ExplicitContext : ContextElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DPM.Model.Codes.QName _member;

		public ExplicitContext(DPM.Model.Codes.QName dimension, DPM.Model.Codes.QName member, IHashCodeUtility hashCodeUtility)
			: base(dimension, $"{member.Prefix}:{member.LocalName}", ContextType.Explicit, hashCodeUtility)
			=> _member = member;

		/// <summary>
		/// Reachable only from subclasses, this form leaves the value empty and the member at its
		/// default.
		/// </summary>
		protected ExplicitContext(DPM.Model.Codes.QName dimension, IHashCodeUtility hashCodeUtility)
			: base(dimension, string.Empty, ContextType.Explicit, hashCodeUtility)
			=> _member = default;

		public override IEnumerable<string> GetContextAddressMappingValueChain() => new[]
		{
			Dimension,
			Value
		};

		public DPM.Model.Codes.QName MemberQName => _member;
	}
}
