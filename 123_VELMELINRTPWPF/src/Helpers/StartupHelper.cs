/*
 * Holds a database path as a settable static value.
 */
namespace VELMELIN.RTP.WPF.Helpers
{
    public static class StartupHelper
    {
        public static string DatabasePath { get; set; }
    }
}
