/*
 * Date fact whose typed Value hides the boxed base copy; UID hashes the DateOnly's ToString, which
 * follows the current culture.
 */
#nullable enable

using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public sealed class DateFact : FactBase
	{
		public DateFact(string contextId, DPM.Model.Codes.QName metric, DateOnly value, IHashCodeUtility hashCodeUtility)
			: base(contextId, metric, value, FactType.Date, hashCodeUtility)
		{
			Value = value;
		}

		public new DateOnly Value { get; }
	}
}
