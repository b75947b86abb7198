/*
 * Protects the proxy password with Windows DPAPI for the current user and builds an IWebProxy from
 * the proxy settings. GetProxyFromSettings is the entry point. A proxy the caller supplies wins.
 * Otherwise the settings choose between no proxy, a plain HTTP proxy, or one with credentials. The
 * stored password is read as Base64 text of DPAPI-protected UTF-8 bytes.
 */
using VELMELIN.RTP.WPF.Helpers;
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTP.WPF.Helpers
{
    public class ProxyHelper
    {
        public byte[] ProtectPassword(byte[] passwordByte)
        {
            // No extra entropy is given, so unprotecting must also pass null, and only the same
            // Windows user account can recover the bytes.
            byte[] encryptedSecurePassword = ProtectedData.Protect(passwordByte, null, DataProtectionScope.CurrentUser);
            return encryptedSecurePassword;
        }

        public byte[] UnprotectPassword(byte[] encryptedPassword)
        {
            return ProtectedData.Unprotect(encryptedPassword, null, DataProtectionScope.CurrentUser);
        }

        private IWebProxy LoadProxyFromSettings()
        {
            ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();

            if (serviceLocatorHelper.SettingsProvider.IsProxyEnable)
            {
                string proxyIP = serviceLocatorHelper.SettingsProvider.ProxyAddress;
                string proxyPort = serviceLocatorHelper.SettingsProvider.ProxyPort;

                // The scheme is always http, and int.Parse throws FormatException when the port
                // setting is empty or not a number.
                UriBuilder proxyUrl = new UriBuilder("http", proxyIP, int.Parse(proxyPort));
                if (serviceLocatorHelper.SettingsProvider.IsAuthenticationRequired)
                {
                    string username = serviceLocatorHelper.SettingsProvider.ProxyUsername;
                    string password = ConvertPasswordFromBytes();

                    NetworkCredential ncred = new NetworkCredential(username, password);
                    // The true argument bypasses the proxy for local addresses, and no further
                    // bypass list is given.
                    return new WebProxy(proxyUrl.Uri, true, null, ncred);
                }
                else
                {
                    return new WebProxy(proxyUrl.Uri);
                }
            }

            return null;
        }

        public string ConvertPasswordFromBytes()
        {
            ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();

            string base64Password = serviceLocatorHelper.SettingsProvider.ProxyPassword;

            if (!string.IsNullOrEmpty(base64Password))
            {
                // Invalid Base64 throws FormatException, and data protected under another user
                // account makes Unprotect throw CryptographicException.
                byte[] protectedPassword = Convert.FromBase64String(base64Password);
                return Encoding.UTF8.GetString(UnprotectPassword(protectedPassword));
            }
            // A missing or empty setting gives an empty password, not null.
            return string.Empty;
        }

        public IWebProxy GetProxyFromSettings(IWebProxy proxy)
        {
            if (proxy == null)
                return LoadProxyFromSettings();
            return proxy;
        }
    }

}
