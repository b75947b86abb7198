/*
 * Exposes a datapoint as a sequence of addresses, so one datapoint may have several.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model
{
    public interface IDatapoint
    {
        IEnumerable<IAddress> Addresses { get; }
    }
}
