/*
 * Maps table codes (ICode keys) to integers for one report instance.
 */
using VELMELIN.RTK.ViewStructure;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper.Interface
{
    public interface ITableToFilingIndicatorMappingProvider
    {
        Dictionary<ICode, int> GetTableToFilingIndicatorMapping(int instanceID);
    }
}
