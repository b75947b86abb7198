/*
 * Exposes the facts that IFactFactory has collected for export.
 */
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider
{
    public interface IFactProvider
    {
        IEnumerable<FactBase> Facts { get; }
    }
}
