using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2
{
    /// <summary>
    /// A datapoint and the addresses that hold its value.
    /// </summary>
    public interface IDatapoint
    {
        IEnumerable<IAddress> Addresses { get; }
    }
}
