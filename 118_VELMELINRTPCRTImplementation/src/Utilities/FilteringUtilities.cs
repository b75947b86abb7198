/*
 * Declares an empty internal class that has no members.
 */
namespace VELMELIN.RTP.CRT.Implementation.Utilities
{
    internal class FilteringUtilities
    {

    }

}
