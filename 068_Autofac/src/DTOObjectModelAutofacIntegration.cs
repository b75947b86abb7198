/*
 * Wires the object-model repository classes into an Autofac container builder, mapping each DTO
 * repository interface to one concrete implementation. Callers chain this extension on a
 * ContainerBuilder before Build, and the same builder is handed back.
 */
using Autofac;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Repository;
using DTO = VELMELIN.RTK.DPM.DTO;

namespace Autofac
{
    /// <summary>
    /// Declared in the Autofac namespace, so the extension is in scope wherever Autofac is
    /// imported.
    /// </summary>
    public static class DTOObjectModelAutofacIntegration
    {
        public static ContainerBuilder AddDTOObjectModelIntegration(this ContainerBuilder containerBuilder)
        {
            // No lifetime is given, so Autofac's default applies: each resolve of an interface
            // creates a new repository instance. A later registration for the same interface would
            // become the default in place of this one.
            containerBuilder.RegisterType<AxisRepository>().As<DTO.Repository.IAxisRepository>();
            containerBuilder.RegisterType<DimensionRepository>().As<DTO.Repository.IDimensionRepository>();
            containerBuilder.RegisterType<DomainRepository>().As<DTO.Repository.IDomainRepository>();
            containerBuilder.RegisterType<FrameworkRepository>().As<DTO.Repository.IFrameworkRepository>();
            containerBuilder.RegisterType<HierarchyNodeRepository>().As<DTO.Repository.IHierarchyNodeRepository>();
            containerBuilder.RegisterType<HierarchyRepository>().As<DTO.Repository.IHierarchyRepository>();
            containerBuilder.RegisterType<MemberRepository>().As<DTO.Repository.IMemberRepository>();
            containerBuilder.RegisterType<MetricHierarchyNodeRepository>().As<DTO.Repository.IMetricHierarchyNodeRepository>();
            containerBuilder.RegisterType<MetricHierarchyRepository>().As<DTO.Repository.IMetricHierarchyRepository>();
            containerBuilder.RegisterType<MetricRepository>().As<DTO.Repository.IMetricRepository>();
            containerBuilder.RegisterType<ModuleRepository>().As<DTO.Repository.IModuleRepository>();
            containerBuilder.RegisterType<OrdinateRepository>().As<DTO.Repository.IOrdinateRepository>();
            containerBuilder.RegisterType<TableGroupRepository>().As<DTO.Repository.ITableGroupRepository>();
            containerBuilder.RegisterType<TableRepository>().As<DTO.Repository.ITableRepository>();
            containerBuilder.RegisterType<TaxonomyRepository>().As<DTO.Repository.ITaxonomyRepository>();

            // Returning the builder lets further registrations chain after this call.
            return containerBuilder;
        }
    }
}
