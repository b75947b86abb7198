/*
 * Registers one DDS structure builder per container as IDDSStructureFabric, built from the DPM
 * repositories the container resolves and two helpers that read the database. The container must
 * already register IDatabase and each resolved repository, or resolving the fabric fails.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Builder;
using DDSStructureBuilder = VELMELIN.RTK.DDS.Structure.Builder.Builder;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace Autofac
{
    public static class DDSStructureBuilderAutofacIntegration
    {
        /// <summary>
        /// Returns the same builder it was given, so registrations can be chained.
        /// </summary>
        public static ContainerBuilder AddDDSStructureBuilderIntegration(this ContainerBuilder containerBuilder)
        {
            // One builder per container: the columns per fact table (aDDSInfo) and the
            // multi-currency columns are read once, when it is first resolved.
            containerBuilder.Register(c =>
            {
                // The same database is handed to both the column-count helper and the
                // multi-currency helper.
                var database = c.Resolve<IDatabase>();
                return new DDSStructureBuilder(
                    c.Resolve<IAxisRepository>(),
                    c.Resolve<IOrdinateRepository>(),
                    c.Resolve<IHierarchyNodeRepository>(),
                    c.Resolve<IDimensionRepository>(),
                    c.Resolve<IDomainRepository>(),
                    c.Resolve<IMetricRepository>(),
                    c.Resolve<ITableRepository>(),
                    c.Resolve<IMemberRepository>(),
                    new ColumnCountHelper().ResolveColumnCount(database),
                    new MultiCurrencyHelper(database));
            }).As<IDDSStructureFabric>().SingleInstance();

            return containerBuilder;
        }
    }
}
