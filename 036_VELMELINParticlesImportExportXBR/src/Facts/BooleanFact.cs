/*
 * Boolean fact; the value is boxed into the base Value and hashed through its ToString, "True" or
 * "False".
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public sealed class BooleanFact : FactBase
	{
		public BooleanFact(string contextId, DPM.Model.Codes.QName metric, bool value, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, FactType.Boolean, hashCodeUtility)
		{
		}
	}
}
