/*
 * Registers a mapper class and twenty repository classes with an Autofac container builder, each
 * under every interface it implements. The caller picks one lifetime by choosing an extension
 * method: one instance per lifetime scope, or one instance for the whole container. Each method
 * returns the same builder, so calls can be chained.
 */
using System;
using Autofac;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.DPM.DTO.Mapper;

namespace VELMELIN.DPM.DTO.Repository.Autofac
{
  public static class RepositoryAutofacIntegration
  {
      /// <summary>
      /// Forwards to the per-lifetime-scope method, so the registrations are the same. Only the
      /// compiler warning differs, which steers callers toward naming the scope.
      /// </summary>
      [Obsolete("Please use a method with specified instance scope like AddDTORepositoryIntegrationAsInstancePerLifetimeScope")]
      public static ContainerBuilder AddDTORepositoryIntegration(this ContainerBuilder containerBuilder)
      => AddDTORepositoryIntegrationAsInstancePerLifetimeScope(containerBuilder);

      /// <summary>
      /// Each resolving lifetime scope gets its own mapper and repository instances. They are
      /// shared by everything resolved within that scope and released when the scope ends.
      /// </summary>
      public static ContainerBuilder AddDTORepositoryIntegrationAsInstancePerLifetimeScope(this ContainerBuilder containerBuilder)
      {
          // The full DTO.Mapper.Mapper path is needed because a bare Mapper would resolve to the
          // enclosing VELMELIN.DPM.DTO.Mapper namespace rather than the class.
          // AsImplementedInterfaces exposes only the interfaces, so resolving the concrete Mapper
          // type directly fails.
          containerBuilder.RegisterType<DTO.Mapper.Mapper>().AsImplementedInterfaces().InstancePerLifetimeScope();


          // The repositories are registered in the same way and with the same scope as the mapper.
          // Any mapper they take through their constructors therefore comes from the same scope.
          containerBuilder.RegisterType<LabelRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<OwnerRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<ReleaseRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<MemberRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<MetricRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<CurrencyMemberRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<CurrencyRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<DomainRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<HierarchyRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<HierarchyNodeRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<DimensionRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<FrameworkRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<TaxonomyRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<ModuleRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<OrdinateRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<CategorisationRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<AxisRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<TableRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<TableGroupRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          containerBuilder.RegisterType<CellRepository>().AsImplementedInterfaces().InstancePerLifetimeScope();
          
          // Returning the builder allows further registrations to be chained in one expression. If
          // this method and the single-instance one are both called on one builder, Autofac's
          // last-registration-wins default decides which lifetime each interface resolves with.
          return containerBuilder;
      }

      /// <summary>
      /// The same twenty-one types are registered as singletons. One instance of each lives as long
      /// as the container and is shared by every scope and thread that resolves it.
      /// </summary>
      public static ContainerBuilder AddDTORepositoryIntegrationAsSingleInstance(this ContainerBuilder containerBuilder)
      {
              // Singletons are built from the root scope, so any dependencies they take are fixed
              // for the container's lifetime.
              containerBuilder.RegisterType<DTO.Mapper.Mapper>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<LabelRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<OwnerRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<ReleaseRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<MemberRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<MetricRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<CurrencyMemberRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<CurrencyRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<DomainRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<HierarchyRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<HierarchyNodeRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<DimensionRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<FrameworkRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<TaxonomyRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<ModuleRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<OrdinateRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<CategorisationRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<AxisRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<TableRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<TableGroupRepository>().AsImplementedInterfaces().SingleInstance();
              containerBuilder.RegisterType<CellRepository>().AsImplementedInterfaces().SingleInstance();

          // The same builder comes back here as well, so chaining works with either lifetime
          // choice.
          return containerBuilder;
      }
  }
}
