/*
 * Checks that DownloadDatabaseCollection fails cleanly when the licensing server refuses. It
 * throws ContainerDownloadingException naming the database that failed and sends no further
 * requests. It leaves no files in the base directory and reports the collection as not available.
 */
using Autofac;
using VELMELIN.Particles.Licensing.ContainerUtility;
using VELMELIN.Particles.Licensing.ContainerUtility.Autofac;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.Stubs.LicensingServer;
using Xunit;

namespace VELMELIN.Tests.Licensing
{
    public sealed class ContainerUtilityTests : IDisposable
    {
        /// <summary>
        /// Records each request path it receives, so the test can check which downloads were
        /// attempted.
        /// </summary>
        private readonly RefusingLicensingServer _server = new RefusingLicensingServer();
        private readonly string _baseDirectory = Directory.CreateTempSubdirectory().FullName;

        [Fact]
        public void DownloadDatabaseCollection_ServerRefuses_ThrowsAndLeavesNoFiles()
        {
            // Registered as 123's ServiceLocatorHelper.RegisterContainerUtility does.
            var containerUtility = new ContainerBuilder()
                .AddContainerUtilityIntegration(_baseDirectory, _server.BaseUrl, "<INSTALLATION_PASSWORD>", "1.0.0.0", ApplicationType.RTP.ToString())
                .Build().Resolve<IContainerUtility>();
            var collection = new DatabaseCollection(new Database(7, 1, "data.db", false, null), new Database(8, 1, "validation.db", false, null), new Database(9, 1, "mapping.db", true, "mapping.7z"));

            var exception = Assert.Throws<ContainerDownloadingException>(() => containerUtility.DownloadDatabaseCollection(new License(Enumerable.Empty<IPackage>(), "KEY-1"), collection));

            Assert.Equal(7, exception.Database.ID);
            // Only database 7 was requested, so the download stops at the first refusal and 8 and
            // 9 are never asked for.
            Assert.Equal(new[] { "/v1/RTK/Containers/DataContainer/7?licenseKey=KEY-1" }, _server.Requests);
            // No partial file is expected to remain at the top of the base directory after the
            // refusal.
            Assert.Empty(Directory.GetFiles(_baseDirectory));
            Assert.False(containerUtility.IsDatabaseCollectionAvailable(collection));
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_baseDirectory, true);
        }
    }
}
