using Autofac;
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.ContainerUtility.Helpers;
using System.Net;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Autofac
{
    /// <summary>
    /// Class that contains registration for interfaces and classes that are used in a compontent that uses this integration
    /// </summary>
    public static class ContainerUtilityAutofacIntegration
    {
        /// <summary>
        /// Containers the utility integration.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        /// <param name="baseUrl">The base URL.</param>
        /// <param name="apiKey">The API key.</param>
        /// <param name="appVersion">The application version.</param>
        /// <param name="appType">Type of the application.</param>
        /// <param name="proxy">The proxy if any.</param>
        public static ContainerBuilder AddContainerUtilityIntegration(this ContainerBuilder containerBuilder, string baseDirectory, string baseUrl, string apiKey, string appVersion, string appType, IWebProxy proxy = null)
        {
            // Registrations without a lifetime use Autofac's default, so each resolve creates a
            // new instance.
            containerBuilder.RegisterType<FileWrapper>().As<IFileWrapper>();
            containerBuilder.RegisterType<DatabasePathHelper>().As<IDatabasePathHelper>();
            containerBuilder.RegisterType<DatabaseCollectionCheckHelper>().As<IDatabaseCollectionCheckHelper>();
            containerBuilder.RegisterType<SevenZipHelper>().As<ISevenZipHelper>();
            containerBuilder.RegisterType<RestSharpRequestFactory>().As<IRestSharpRequestFactory>();
            // Autofac matches these WithParameter values to constructor parameters by name, so
            // renaming a constructor parameter silently stops them from being supplied.
            // SingleInstance means one client factory, with this URL, key and proxy, is shared for
            // the container's lifetime.
            containerBuilder.RegisterType<RestSharpClientFactory>().WithParameter("baseUrl", baseUrl).WithParameter("apiKey", apiKey).WithParameter("appVersion", appVersion).WithParameter("appType", appType).WithParameter("proxy", proxy).As<IRestSharpClientFactory>().SingleInstance();
            // The same baseDirectory is passed to both the downloading helper and the container
            // utility, so they work against one folder.
            containerBuilder.RegisterType<DatabaseDownloadingHelper>().WithParameter("baseDirectory", baseDirectory).As<IDatabaseDownloadingHelper>();
            containerBuilder.RegisterType<ContainerUtility>().WithParameter("baseDirectory", baseDirectory).As<IContainerUtility>();

            // Returning the builder allows further registrations to be chained.
            return containerBuilder;
        }
    }
}
