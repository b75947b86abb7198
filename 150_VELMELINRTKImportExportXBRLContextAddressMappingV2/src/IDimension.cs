using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2
{
    /// <summary>
    /// A dimension by its XBRL code, with its members.
    /// </summary>
    public interface IDimension
    {
        string XBRLCode { get; }

        IEnumerable<IMember> Members { get; }
    }
}
