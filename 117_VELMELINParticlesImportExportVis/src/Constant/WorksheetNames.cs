namespace VELMELIN.Particles.ImportExport.VisualExcel.Constant
{
    /// <summary>
    /// Contains all the available sheet names
    /// </summary>
    public static class WorksheetNames
    {
        /// <summary>
        /// Excel page name containing the mapping entries for excel export and import.
        /// </summary>
        public const string MAPPING_ELEMENTS = "MAPPING";

        /// <summary>
        /// Excel page name containing all the enumerations of the taxonomy.
        /// </summary>
        public const string MAPPING_ENUMERATIONS = "Enumerations";

        /// <summary>
        /// Excel page name used to keep track of all the tables that are available.
        /// </summary>
        public const string TABLE_OF_CONTENTS = "Table of Contents";
    }
}
