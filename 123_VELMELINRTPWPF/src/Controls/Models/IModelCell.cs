/*
 * A cell, also an IPK_IDProvider, that links to its DDS fact column and DDS row.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Controls.Models
{
    public interface IModelCell : ICell, IPK_IDProvider
    {
        IDDSFactColumn DDSFactColumn { get; }
        IDDSRow DDSRow { get; }
    }
}
