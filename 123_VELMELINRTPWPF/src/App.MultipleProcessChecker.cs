/*
 * Fills App's partial CheckAppIsOpen by calling MultipleProcessChecker.CheckAppIsOpen.
 */
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF
{
    public partial class App
    {
        partial void CheckAppIsOpen()
        {
            MultipleProcessChecker.CheckAppIsOpen();
        }
    }
}
