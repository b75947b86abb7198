using Autofac;
using VELMELIN.Particles.Licensing.CommonUtilities;
using VELMELIN.Particles.Licensing.LicenseFile.Helpers;
using System;
using System.Net;

namespace VELMELIN.Particles.Licensing.LicenseFile.Autofac
{
    /// <summary>
    /// Class that contains registration for interfaces and classes that are used in a compontent that uses this integration
    /// </summary>
    public static class LicenseFileUtilityAutofacIntegration
    {
        /// <summary>
        /// Registers the licence utility for one licence file and one licensing server.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        /// <param name="licenseFilePath">Path to the licence file that is read and overwritten on refresh.</param>
        /// <param name="baseUrl">The base URL.</param>
        /// <param name="apiKey">The API key.</param>
        /// <param name="appVersion">The application version.</param>
        /// <param name="appType">Type of the application.</param>
        /// <param name="proxy">The proxy if any.</param>
        [Obsolete("Registers the licence utility with a server address and API key passed in by the caller.")]
        public static ContainerBuilder AddLicenseFileUtilityIntegration(this ContainerBuilder containerBuilder, string licenseFilePath, string baseUrl, string apiKey, string appVersion, string appType, IWebProxy proxy = null)
        {
            containerBuilder.RegisterType<FileWrapper>().As<IFileWrapper>();
            containerBuilder.RegisterType<LicenseFileHelper>().As<ILicenseFileHelper>();
            containerBuilder.RegisterType<JsonHelper>().As<IJsonHelper>();
            containerBuilder.RegisterType<SignatureHelper>().As<ISignatureHelper>();
            containerBuilder.RegisterType<EncryptionHelper>().As<IEncryptionHelper>();
            containerBuilder.RegisterType<RestSharpLicenseRequestFactory>().As<IRestSharpLicenseRequestFactory>();
            // Autofac matches these WithParameter values to constructor parameters by name.
            containerBuilder.RegisterType<RestSharpClientFactory>().WithParameter("baseUrl", baseUrl).WithParameter("apiKey", apiKey).WithParameter("appVersion", appVersion).WithParameter("appType", appType).WithParameter("proxy", proxy).As<IRestSharpClientFactory>().SingleInstance();
            // The refreshed licence is written over the same file the utility reads.
            containerBuilder.RegisterType<OnlineLicenseHelper>().WithParameter("licenseFileLocation", licenseFilePath).As<IOnlineLicenseHelper>();
            containerBuilder.RegisterType<LicenseUtility>().WithParameter("licenseFilePath", licenseFilePath).As<ILicenseUtility>();

            return containerBuilder;
        }
    }
}
