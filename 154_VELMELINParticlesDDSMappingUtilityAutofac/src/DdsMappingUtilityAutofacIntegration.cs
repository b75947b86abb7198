using Autofac;

namespace VELMELIN.Particles.DDS.MappingUtility.Autofac
{
    public static class DdsMappingUtilityAutofacIntegration
    {
        /// <summary>
        /// The mapping utility takes the structure and repository factories registered beside it.
        /// Returns the same builder so registration calls can be chained.
        /// </summary>
        public static ContainerBuilder AddDdsMappingUtilityIntegration(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<DdsMappingUtility>()
                .As<IDdsMappingUtility>();
            return containerBuilder;
        }
    }
}
