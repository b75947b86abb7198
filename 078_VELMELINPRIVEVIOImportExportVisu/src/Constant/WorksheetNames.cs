/*
 * Holds the worksheet names used for the mapping and enumeration sheets.
 */
namespace VELMELIN.PRIVEVIO.ImportExport.VisualExcel.Constant
{
    public static class WorksheetNames
    {
        public const string MAPPING_ELEMENTS = "Mapping";
        public const string MAPPING_ENUMERATIONS = "Enumerations";
    }
}
