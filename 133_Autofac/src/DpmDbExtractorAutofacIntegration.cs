/*
 * Registers a single shared DataModelContainer, produced by running the DPM database extractor
 * against the container's IDatabase.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Extractor.DpmDb;

namespace Autofac
{
    public static class DpmDbExtractorAutofacIntegration
    {
        public static ContainerBuilder AddDpmDbExtractorIntegration(
            this ContainerBuilder containerBuilder)
        {
            // Extraction runs on first resolution, not at registration; later resolutions reuse
            // that result.
            containerBuilder.Register(c => new DpmDbExtractor(c.Resolve<IDatabase>()).Extract()).As<DataModelContainer>().SingleInstance();

            return containerBuilder;
        }
    }
}
