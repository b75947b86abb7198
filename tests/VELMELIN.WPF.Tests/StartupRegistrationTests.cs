/*
 * Checks that program startup subscribes every concrete event-handler class of the WPF and
 * import-export assemblies to the event bus, each exactly once. It takes the bus from the shared
 * program fixture and confirms the service locator returns that same instance. It then pulls the
 * registered handlers out of the bus's private _handlers field by reflection and compares their
 * types with the handler classes found by scanning both assemblies.
 */
using System.Reflection;
using VELMELIN.RTK.WPF.ImportExport.Models.Import;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using Xunit;

namespace VELMELIN.WPF.Tests
{
    [Collection(ProgramCollection.Name)]
    public class StartupRegistrationTests
    {
        private readonly ProgramFixture _fixture;

        public StartupRegistrationTests(ProgramFixture fixture) => _fixture = fixture;

        [Fact]
        public void Start_PutsEveryHandlerOfTheBuildOnTheBus()
        {
            // The fixture has run StartupRegistration.Start.
            var eventBus = _fixture.EventBus;

            Assert.Same(eventBus, CommonServiceLocator.ServiceLocator.Current.GetInstance<IEventBus>());
            var registered = ((IEnumerable<IEventHandler>)typeof(EventBus)
                .GetField("_handlers", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(eventBus)).Select(handler => handler.GetType()).ToList();

            // 102's ImportWizardPageProvider registers itself when the import wizard creates it.
            var handlerTypes = new[] { typeof(StartupRegistration).Assembly, typeof(ImporterProvider).Assembly }
                .SelectMany(LoadableTypes)
                .Where(type => type.IsClass && !type.IsAbstract && type != typeof(ImportWizardPageProvider) && type.GetInterfaces()
                    .Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEventHandler<>)))
                .ToList();

            Assert.NotEmpty(handlerTypes);
            Assert.All(handlerTypes, type => Assert.Contains(type, registered));
            // Equal counts before and after Distinct mean no handler type is registered twice.
            Assert.Equal(registered.Count, registered.Distinct().Count());
        }

        // Types deriving from WPF types cannot load here; handlers do not.
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // On a partial load the exception still carries the types that did load, with
                // nulls for the rest; the nulls are dropped.
                return e.Types.Where(type => type != null);
            }
        }
    }
}
