/*
 * Builds one sample report from a generation configuration. It opens an Autofac child scope that
 * adds the sample-generator registrations and resolves the generator and its helper repositories
 * from that scope. It turns the configuration into generator input and runs the generator once.
 * Everything resolved here lives only as long as the scope.
 */
using System;
using System.Linq;
using VELMELIN.RTP.WPF.Helpers;
using Autofac;
using VELMELIN.Particles.InstanceGenerator.Autofac;
using VELMELIN.Particles.InstanceGenerator.Models;
using VELMELIN.Particles.InstanceGenerator;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class CreateSampleReportEventHandler : EventHandlerBase, IEventHandler<CreateSampleReportEvent>
    {
        public CreateSampleReportEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(CreateSampleReportEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();

            // The extra registrations exist only in this child scope, and disposing the scope at
            // the end of the using block releases whatever it created.
            using (var scope = serviceLocatorHelper.Container.BeginLifetimeScope(cb => SampleReportGeneratorAutofacIntegration.AddSampleReportGenerationIntegration(cb)))
            {
                
                var sampleReportGenerator = scope.Resolve<ISampleInstanceGenerator>();

                var currencyRepository=scope.Resolve<ICurrencyRepository>();
                var moduleRepository = scope.Resolve<IModuleRepository>();
                var inputGenerator = scope.Resolve<IInputGenerator>();

                // The repositories and input generator come from the same scope as the generator,
                // so they see the sample-generation registrations too.
                var reportGenerationInput = GetReportGenerationInput(_event.ReportGenerationConfiguration, currencyRepository,
                    moduleRepository, inputGenerator);

                sampleReportGenerator.GenerateSampleInstance(reportGenerationInput);
            }
        }

        /// <summary>
        /// Maps the configuration's plain values onto the generator's own model types and asks the
        /// input generator for the finished input object.
        /// </summary>
        private IReportGenerationInput GetReportGenerationInput(IReportGenerationConfiguration reportGenerationConfiguration,
            ICurrencyRepository currencyRepository, 
            IModuleRepository moduleRepository,
            IInputGenerator inputGenerator)
        {
            // Single requires exactly one module whose "DatabaseID" external code converts to the
            // configured ModuleID: for example, a code of "7" matches ModuleID 7. If no module
            // matches, or more than one does, it throws before any input is built.
            var module = moduleRepository.GetAll().Single(x => Convert.ToInt32(x.ExternalCodes["DatabaseID"])==reportGenerationConfiguration.ModuleID);

            var currency = currencyRepository.GetByISOCode(reportGenerationConfiguration.Currency);

            // Copies each of the four min/max pairs (decimal, integer, percentage, date) into a
            // generator RangeValue, keeping that order.
            var factRangeConfiguration =
                new Particles.InstanceGenerator.Models.FactRangeConfiguration(
                    new RangeValue(reportGenerationConfiguration.FactRangesConfiguration.DecimalRange.MinimumValue, reportGenerationConfiguration.FactRangesConfiguration.DecimalRange.MaximumValue),
                    new RangeValue(reportGenerationConfiguration.FactRangesConfiguration.IntegerRange.MinimumValue, reportGenerationConfiguration.FactRangesConfiguration.IntegerRange.MaximumValue),
                    new RangeValue(reportGenerationConfiguration.FactRangesConfiguration.PercentageRange.MinimumValue, reportGenerationConfiguration.FactRangesConfiguration.PercentageRange.MaximumValue),
                    new RangeValue(reportGenerationConfiguration.FactRangesConfiguration.DateRange.MinimumValue, reportGenerationConfiguration.FactRangesConfiguration.DateRange.MaximumValue));

            // The module is passed by its ModuleCode, not by its database ID. The entity
            // identifier is rebuilt from the configured identifier and scheme.
            return inputGenerator.GenerateInput(reportGenerationConfiguration.ReportName, module.ModuleCode, new EntityIdentifier(reportGenerationConfiguration.EntityIdentifier.Identifier, reportGenerationConfiguration.EntityIdentifier.Scheme), currency, factRangeConfiguration, reportGenerationConfiguration.OpenTableRows, reportGenerationConfiguration.EmptinessProbability);
        }       
    }
}
