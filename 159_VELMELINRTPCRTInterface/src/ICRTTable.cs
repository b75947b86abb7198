using System.Collections.Generic;

namespace VELMELIN.RTP.CRT.Interface
{
    /// <summary>
    /// The columns of a CRT repository's table.
    /// </summary>
    public interface ICRTTable
    {
        IEnumerable<string> GetColumns();

        IEnumerable<string> GetContextColumns();

        IEnumerable<string> GetFactColumns();

        ICRTRow GetEmptyRow();

        string GetTableCode();
    }
}
