/*
 * Adds six interface-to-type registrations for the sample report and instance generation services
 * to an Autofac ContainerBuilder, so resolving any of these interfaces builds its concrete type.
 */
using Autofac;

namespace VELMELIN.Particles.InstanceGenerator.Autofac;

public static class SampleReportGeneratorAutofacIntegration
{
    public static ContainerBuilder AddSampleReportGenerationIntegration (this ContainerBuilder containerBuilder)
    {
        // No lifetime is set, so Autofac's default applies and each resolution gets a new
        // instance.
        containerBuilder.RegisterType<SampleReportGenerator>().As<ISampleReportGenerator>();
        containerBuilder.RegisterType<SampleInstanceGenerator>().As<ISampleInstanceGenerator>();
        containerBuilder.RegisterType<RandomValueFactory>().As<IRandomValueFactory>();
        containerBuilder.RegisterType<InstanceGeneratorHelper>().As<IInstanceGeneratorHelper>();
        containerBuilder.RegisterType<InputGenerator>().As<IInputGenerator>();
        containerBuilder.RegisterType<ContextValueFactory>().As<IContextValueFactory>();

        // Returning the same builder lets further registrations chain.
        return containerBuilder;
    }
}
