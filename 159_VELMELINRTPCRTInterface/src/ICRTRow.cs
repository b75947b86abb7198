using VELMELIN.RTK.DDS.Repository;

namespace VELMELIN.RTP.CRT.Interface
{
    /// <summary>
    /// One row of a CRT repository.
    /// </summary>
    public interface ICRTRow
    {
        int? PK_ID { get; }

        IDDSRow UnderlyingDDSRow { get; }

        object GetValue(string key);
    }
}
