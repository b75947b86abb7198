/*
 * Carries the table managers and the orchestration aborter for one orchestration step. IgnoreAbort
 * is fixed at false.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Events
{
	public class CheckTablesDataCorrectnessEvent : IOrchestrationEvent
	{
		public CheckTablesDataCorrectnessEvent(IOrchestrationAborter orchestrationAborter, IEnumerable<ITableManager> tableManagers)
		{
			OrchestrationAborter = orchestrationAborter;
			TableManagers = tableManagers;
		}

		/// <summary>
		/// Always false, so this event honours an abort raised earlier in the orchestration.
		/// </summary>
		public bool IgnoreAbort => false;

		public IOrchestrationAborter OrchestrationAborter { get; }
		public IEnumerable<ITableManager> TableManagers { get; }
	}
}
