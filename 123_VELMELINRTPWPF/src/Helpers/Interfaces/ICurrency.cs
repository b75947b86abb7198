/*
 * A currency described by member ID, XBRL unit and ISO code; MemberID is nullable.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Helpers.Interfaces
{
    public interface ICurrency
    {
        int? MemberID { get; }
        string XBRLUnit { get; }
        string ISOCode { get; }
    }
}
