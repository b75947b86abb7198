using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model
{
    /// <summary>
    /// The addresses of one context, by metric XBRL code.
    /// </summary>
    public interface IContextAddressMapping
    {
        IEnumerable<IAddress> this[string metricXbrl] { get; }

        IReadOnlyDictionary<string, IEnumerable<IAddress>> Mapping { get; }
    }
}
