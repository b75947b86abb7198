using Autofac;
using VELMELIN.DAL.Connector;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration
{
    /// <summary>
    /// Registers the OLDDPM model of the container database, which the RTK DTO repositories
    /// (VELMELIN.RTK.DPM.DTO.ObjectModel) take in their constructors.
    /// </summary>
    public static class DpmDbExtractorAutofacIntegration
    {
        public static ContainerBuilder AddDpmDbExtractorIntegration(this ContainerBuilder containerBuilder)
        {
            // SingleInstance runs the extraction once, on first resolve; every later
            // DataModelContainer request shares that model.
            containerBuilder.Register(c => new DpmDbExtractor(c.Resolve<IDatabase>()).Extract()).As<DataModelContainer>().SingleInstance();

            return containerBuilder;
        }
    }
}
