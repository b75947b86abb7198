/*
 * Read-only strings that identify a table within its framework and taxonomy, each given by owner,
 * code and release or version.
 */
namespace VELMELIN.RTK.ViewStructure
{
	public interface ICode
	{
		string FrameworkOwner { get; }
		string FrameworkCode { get; }
		string FrameworkRelease { get; }
		string TaxonomyOwner { get; }
		string TaxonomyCode { get; }
		string TableOwner { get; }
		string TableCode { get; }
		string TableRelease { get; }
		string TaxonomyVersion { get; }
		string TaxonomyRelease { get; }
	}
}
