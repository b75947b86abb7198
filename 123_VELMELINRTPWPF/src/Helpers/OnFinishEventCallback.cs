/*
 * Callback run when an operation finishes, given a table manager and a control manager; the
 * callbacks in HandleUnsavedData ignore both.
 */
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Helpers
{
    public delegate void OnFinishEventCallback(ITableManager tableManager, IControlManager controlManager);
}
