/*
 * Checks the event bus in two ways. A published event reaches the handler registered for its type,
 * and a handler's exception comes back as an ErrorEvent. An orchestration runs its steps by
 * ascending step number rather than insertion order, and skips an event that no handler takes.
 * Handlers record what they saw, and the tests wait with timeouts instead of asserting straight
 * after publishing, so they do not assume delivery on the calling thread.
 */
using System.Collections.Concurrent;
using log4net;
using VELMELIN.RTP.EventBusRepository.Event;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using Xunit;

namespace VELMELIN.Tests.Foundation
{
    public class EventBusTests
    {
        public class StepEvent : IOrchestrationEvent
        {
            public StepEvent(string name) => Name = name;
            public string Name { get; }
            public bool IgnoreAbort => false;
        }

        public class UnhandledEvent : IOrchestrationEvent
        {
            public bool IgnoreAbort => false;
        }

        public class StepHandler : EventHandlerBase, IEventHandler<StepEvent>
        {
            /// <summary>
            /// A concurrent queue, because Handle may run on a bus thread while the test polls
            /// Count.
            /// </summary>
            public ConcurrentQueue<string> Handled { get; } = new ConcurrentQueue<string>();

            public StepHandler(IEventBus eventBus) : base(eventBus) { }

            public void Handle(StepEvent _event)
            {
                // The "fail" event throws before anything is queued, so its only trace is the
                // ErrorEvent; this is why the first test expects just "one" in the queue.
                if (_event.Name == "fail") throw new InvalidOperationException("fail");
                // "first" is delayed by 50 ms. Had steps 1 and 2 run at the same time, "second"
                // would likely be queued first, so the expected order first, second shows that
                // step 2 waits for step 1.
                Thread.Sleep(_event.Name == "first" ? 50 : 0);
                Handled.Enqueue(_event.Name);
            }
        }

        public class ErrorHandler : IEventHandler<ErrorEvent>
        {
            public TaskCompletionSource<ErrorEvent> Received { get; } = new TaskCompletionSource<ErrorEvent>();
            /// <summary>
            /// TrySetResult keeps a second ErrorEvent from throwing; only the first one is
            /// observed.
            /// </summary>
            public void Handle(ErrorEvent _event) => Received.TrySetResult(_event);
        }

        private static EventBus CreateBus() => new EventBus(LogManager.GetLogger(typeof(EventBusTests)));

        [Fact]
        public async Task PublishedEventReachesItsHandlerAndFailuresBecomeErrorEvents()
        {
            var bus = CreateBus();
            var handler = new StepHandler(bus);
            var errors = new ErrorHandler();
            bus.RegisterEventHandler(handler);
            bus.RegisterEventHandler(errors);

            Assert.True(bus.PublishEvent(new StepEvent("one")));
            Assert.True(bus.PublishEvent(new StepEvent("fail")));

            var error = await errors.Received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.IsType<InvalidOperationException>(error.Exception);
            // Polls because the handler may still be running; the count stays at 1 since "fail"
            // never reaches the queue.
            SpinWait.SpinUntil(() => handler.Handled.Count == 1, TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { "one" }, handler.Handled);
        }

        [Fact]
        public async Task OrchestrationRunsStepsInOrderAndDropsEventsWithoutHandler()
        {
            var bus = CreateBus();
            var handler = new StepHandler(bus);
            bus.RegisterEventHandler(handler);
            var orchestration = bus.CreateOrchestration();

            orchestration.AddEvent(2, new StepEvent("second"));
            orchestration.AddEvent(1, new StepEvent("first"));
            orchestration.AddEvent(3, new UnhandledEvent());
            await orchestration.Execute();

            Assert.Equal(new[] { "first", "second" }, handler.Handled);
            // The UnhandledEvent added at step 3 is dropped, so 2 is the highest step expected to
            // be used.
            Assert.Equal(2, orchestration.HighestUsedStep);
        }
    }
}
