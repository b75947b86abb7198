namespace VELMELIN.Particles.ImportExport.VisualExcel.Constant
{
    /// <summary>
    /// Map entries only allowed in Mapping name sheet
    /// </summary>
    public static class MappingNames
    {
        /// <summary>
        /// Start of the excel information to be exported or read and right below of it will be allocated the DATA table
        /// </summary>
        public const string DATA_START = "DATA";
        /// <summary>
        /// End of the excel information to be exported or read and right below of it will be allocated the EndDATA table, so before of it there should be the last Data instance
        /// </summary>
        public const string DATA_END = "DATAEND";
    }
}
