/*
 * Checks how ProxyHelper turns the stored settings into a proxy. Each test instance loads settings
 * from its own temporary file and registers them in a freshly reset SimpleIoc, which becomes the
 * common service locator, so ProxyHelper reaches them through that locator. Dispose resets the
 * container again and deletes the file.
 */
using System.Net;
using GalaSoft.MvvmLight.Ioc;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Helpers;
using Xunit;

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// The proxy of the settings window, as the licence and container utilities get it.
    /// </summary>
    public sealed class SettingsTests : IDisposable
    {
        private readonly string _settingsFile = Path.Combine(Path.GetTempPath(), $"velmelin-settings-{Guid.NewGuid():N}.json");

        public SettingsTests()
        {
            // Reset first so no registration left in the process-wide SimpleIoc by another test
            // survives into this one.
            SimpleIoc.Default.Reset();
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SettingsProvider.Load(_settingsFile);
            SimpleIoc.Default.Register(() => SettingsProvider.Instance);
        }

        [Fact]
        public void TheProxy_IsBuiltFromTheSettingsUnlessOneIsGiven()
        {
            var proxyHelper = new ProxyHelper();
            // With the proxy switch still off, no proxy is built.
            Assert.Null(proxyHelper.GetProxyFromSettings(null));

            SettingsProvider.Instance.IsProxyEnable = true;
            SettingsProvider.Instance.ProxyAddress = "127.0.0.1";
            SettingsProvider.Instance.ProxyPort = "8080";
            var proxy = Assert.IsType<WebProxy>(proxyHelper.GetProxyFromSettings(null));
            Assert.Equal(new Uri("http://127.0.0.1:8080/"), proxy.Address);

            var given = new WebProxy("http://127.0.0.1:3128/");
            Assert.Same(given, proxyHelper.GetProxyFromSettings(given));

            SettingsProvider.Instance.ProxyPort = "";
            // An empty port with the proxy enabled makes building the proxy throw FormatException
            // rather than yield no proxy.
            Assert.Throws<FormatException>(() => proxyHelper.GetProxyFromSettings(null));
        }

        public void Dispose()
        {
            SimpleIoc.Default.Reset();
            File.Delete(_settingsFile);
        }
    }
}
