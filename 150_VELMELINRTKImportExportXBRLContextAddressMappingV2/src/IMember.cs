namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2
{
    /// <summary>
    /// A member by its XBRL code.
    /// </summary>
    public interface IMember
    {
        string XBRLCode { get; }
    }
}
