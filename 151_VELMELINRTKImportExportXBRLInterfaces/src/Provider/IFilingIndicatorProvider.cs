/*
 * Supplies the XBRL model's filing indicators through a single get-only property.
 */
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.XBRL.Model;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider
{
    public interface IFilingIndicatorProvider
    {
        IEnumerable<FilingIndicator> FilingIndicators { get; }
    }
}
