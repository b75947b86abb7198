using Autofac;
using VELMELIN.Particles.DDS.Structure.Factory;

namespace VELMELIN.Particles.DDS.Structure.Factory.Autofac
{
    public static class DdsStructureFactoryCachedAutofacIntegration
    {
        /// <summary>
        /// Registers the structure factory over the DTO repositories, decorated by the cached one,
        /// so each table's structure is built once per lifetime scope. Returns the same builder so
        /// registration calls can be chained.
        /// </summary>
        public static ContainerBuilder AddDdsStructureFactoryCachedIntegration(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<DdsStructureFactory>()
                .As<IDdsStructureFactory>()
                .InstancePerLifetimeScope();
            containerBuilder.RegisterDecorator<DdsStructureFactoryCached, IDdsStructureFactory>();
            return containerBuilder;
        }
    }
}
