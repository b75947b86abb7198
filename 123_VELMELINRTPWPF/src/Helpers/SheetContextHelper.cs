/*
 * Turns a collection of sheet header elements into one address, which serves as the per-sheet key
 * in SharedTableControlManager.
 */
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Helpers
{
    public class SheetContextHelper
    {
        public SheetContextHelper(IReadOnlyCollection<IHeaderElement> sheets)
        {
            var helper = new AddressHelper();
            CurrentSheets = helper.GetAddress(sheets);
        }
        public IAddress CurrentSheets { get; }
    }
}
