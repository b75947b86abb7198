/*
 * Adds an Autofac ContainerBuilder extension that maps IDDSMappingUtility to DDSMappingUtility,
 * resolved by default as a new instance per request.
 */
using Autofac;

using VELMELIN.RTK.DDS.MappingUtility;

namespace Autofac
{
    public static class DDSMappingUtilityAutofacIntegration
    {
        public static ContainerBuilder AddDDSMappingUtilityIntegration(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<DDSMappingUtility>().As<IDDSMappingUtility>();

            // Returning the same builder lets further registrations chain onto this call.
            return containerBuilder;
        }
    }
}
