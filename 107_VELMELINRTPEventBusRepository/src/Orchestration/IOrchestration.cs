using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using System.Threading.Tasks;

namespace VELMELIN.RTP.EventBusRepository.Orchestration
{
    public interface IOrchestration
    {
        /// <summary>
        /// Events with no handler when added are discarded. Returns the orchestration, so adds can
        /// be chained.
        /// </summary>
        IOrchestration AddEvent<T>(int step, T _event) where T : IOrchestrationEvent;

        int HighestUsedStep { get; }

        Task Execute();

        IOrchestrationAborter GetAborter();
    }

    /// <summary>
    /// Lets a holder stop the remaining steps without access to adding or executing events.
    /// </summary>
    public interface IOrchestrationAborter
    {
        void Abort();
    }
}
