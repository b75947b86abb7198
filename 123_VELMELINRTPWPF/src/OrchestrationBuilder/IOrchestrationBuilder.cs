/*
 * Builds an orchestration to execute; the overload takes an existing orchestration to append to.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Event;
using System.Windows;

namespace VELMELIN.RTP.WPF.OrchestrationBuilder
{
    public interface IOrchestrationBuilder
    {
        IOrchestration Build();

        IOrchestration Build(IOrchestration orchestrationToAppend);
    }
}
