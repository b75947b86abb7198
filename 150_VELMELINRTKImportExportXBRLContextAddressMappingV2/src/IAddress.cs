using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2
{
    /// <summary>
    /// An address of a datapoint with the dimensions (and their members) that select it.
    /// </summary>
    public interface IAddress
    {
        IEnumerable<IDimension> Dimensions { get; }
    }
}
