/*
 * Declares a mapping from an integer member identifier to its text label.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    public interface IMemberHelper
    {
        string GetMemberLabel(int memberID);
    }
}
