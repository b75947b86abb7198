/*
 * Declares a mapping from an integer dimension identifier to its text label.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    public interface IDimensionHelper
    {
        string GetDimensionLabel(int dimensionID);
    }
}
