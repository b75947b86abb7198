/*
 * Backs the settings window: language and currency choices are written to the SettingsProvider and
 * saved on every change, while proxy fields are edited locally and stored only when the apply
 * command runs. The constructor loads the saved proxy values. The two commands gate each other
 * through ProxyEditingMode: Edit turns it on and a successful apply turns it off. Applying builds
 * a WebProxy from the fields, saves them, then hands the proxy, or null when the proxy is off, to
 * the license helper and the container registration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VELMELIN.RTP.Settings;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;

using GalaSoft.MvvmLight.Messaging;
using Microsoft.Extensions.Logging;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.Components.Settings.Controls.ViewModels
{
    public class SettingsWindowViewModel : INotifyPropertyChanged
    {
        private string _proxyAddress;
        /// <summary>
        /// Kept as typed text; it becomes a number only in ApplyProxyConfiguration, where a bad
        /// value is reported instead of saved.
        /// </summary>
        private string _proxyPort;
        private string _username;
        private string _password;

        private bool _isProxyEnable;
        /// <summary>
        /// True while the proxy fields are open for editing; Apply can run only while it is true
        /// and Edit only while it is false.
        /// </summary>
        private bool _proxyEditingMode;
        private bool _isAuthenticationRequired;
        private readonly ServiceLocatorHelper _serviceLocatorHelper;

        public SettingsWindowViewModel()
        {
            // Maps display names to the codes stored in settings; its keys feed Languages, and a
            // selected value outside them makes the indexer in the setters throw
            // KeyNotFoundException.
            languagesMapping = new Dictionary<string, string>()
            {
                {"English","en"}
            };
            // These setters save through ServiceLocator.Current rather than _settings, which is
            // assigned only below; with one mapping entry, both languages start as English and are
            // saved as en at once.
            SelectedApplicationLanguage = Languages.First();
            SelectedTaxonomyLanguage = Languages.First();
            SelectDownloadingPath = new SelectDownloadingPath();
            ((SelectDownloadingPath)SelectDownloadingPath).OnPathChanged += SettingsWindowViewModel_OnPathChanged;
            Currencies = new CurrenciesHelper().GetCurrencies();
            _serviceLocatorHelper = new ServiceLocatorHelper();
            _settings = _serviceLocatorHelper.GetInstance<SettingsProvider>();
            _licenseHelper = _serviceLocatorHelper.LicenseHelper;
            _proxyHelper = new ProxyHelper();
            GetProxySettings();

            ApplyProxyConfigurationCommand = new CommandHandler(ApplyProxyConfiguration, CanApplyProxySettings);
            EditButtonCommand = new CommandHandler(EditProxyButtonClicked, parameter => !ProxyEditingMode);
        }

        public IEnumerable<string> Languages => languagesMapping.Keys;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Built anew on each read, so raising PropertyChanged for it is enough to show a changed
        /// path.
        /// </summary>
        public string DownloadingPath => new DownloadPathHelper().GetDownloadPath();

        public ICommand SelectDownloadingPath { get; }
        public ICommand ApplyProxyConfigurationCommand { get; }
        public ICommand EditButtonCommand { get; }
        public IEnumerable<string> Currencies { get; }

        private readonly SettingsProvider _settings;
        private readonly LicenseHelper _licenseHelper;

        private readonly ProxyHelper _proxyHelper;
        private string _selectedAppLanguage;
        private Dictionary<string, string> languagesMapping;
        private string _selectedTaxLanguage;

        public string SelectedApplicationLanguage
        {
            get => _selectedAppLanguage;
            set
            {
                _selectedAppLanguage = value;
                ServiceLocator.Current.GetInstance<SettingsProvider>().ApplicationLanguage = languagesMapping[value];
                ServiceLocator.Current.GetInstance<SettingsProvider>().Save();
            }
        }

        public string SelectedTaxonomyLanguage
        {
            get => _selectedTaxLanguage;
            set
            {
                _selectedTaxLanguage = value;
                ServiceLocator.Current.GetInstance<SettingsProvider>().TaxonomyLanguage = languagesMapping[value];
                ServiceLocator.Current.GetInstance<SettingsProvider>().Save();
            }
        }

        /// <summary>
        /// Has no backing field: each read and write goes to the SettingsProvider, each write saves
        /// at once, and no PropertyChanged is raised.
        /// </summary>
        public string SelectedCurrency
        {
            get { return ServiceLocator.Current.GetInstance<SettingsProvider>().DefaultCurrency; }
            set
            {
                ServiceLocator.Current.GetInstance<SettingsProvider>().DefaultCurrency = value;
                ServiceLocator.Current.GetInstance<SettingsProvider>().Save();
            }
        }

        public string ProxyAddress
        {
            get => _proxyAddress;
            set
            {
                // Surrounding spaces are dropped, so " host " is stored and later put in the URI
                // as "host".
                _proxyAddress = value.Trim();
                OnPropertyChanged(nameof(ProxyAddress));
            }
        }

        public string ProxyPort
        {
            get => _proxyPort;
            set
            {
                _proxyPort = value;
                OnPropertyChanged(nameof(ProxyPort));
            }
        }

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public bool IsAuthenticationRequired
        {
            get => _isAuthenticationRequired;
            set
            {
                _isAuthenticationRequired = value;
                OnPropertyChanged(nameof(IsAuthenticationRequired));
            }
        }

        public bool IsProxyEnable
        {
            get
            {
                return _isProxyEnable;
            }

            set
            {
                _isProxyEnable = value;
                OnPropertyChanged(nameof(IsProxyEnable));
            }
        }

        public bool ProxyEditingMode
        {
            get
            {
                return _proxyEditingMode;
            }

            set
            {
                _proxyEditingMode = value;
                OnPropertyChanged(nameof(ProxyEditingMode));
            }
        }

        private void GetProxySettings()
        {
            // Writes the backing fields directly, so loading raises no PropertyChanged except for
            // Password, which goes through its setter. When the proxy is off nothing else is read
            // and the fields stay null, so the form opens empty.
            _isProxyEnable = _serviceLocatorHelper.GetInstance<SettingsProvider>().IsProxyEnable;
            if (_isProxyEnable)
            {
                _proxyAddress = _settings.ProxyAddress;
                _proxyPort = _settings.ProxyPort;
                _username = _settings.ProxyUsername;
                _isAuthenticationRequired = _settings.IsAuthenticationRequired;
                Password = _proxyHelper.ConvertPasswordFromBytes();
            }
        }

        private void SetProxySettings()
        {
            _settings.ProxyAddress = _proxyAddress;
            _settings.ProxyPort = _proxyPort;
            // Credentials are cleared in settings when authentication is off, so switching it off
            // drops a stored username and password.
            _settings.ProxyUsername = _isAuthenticationRequired ? _username : null;
            // The password is encoded as UTF-8, passed through ProtectPassword and stored as
            // Base64 text.
            _settings.ProxyPassword = _isAuthenticationRequired ? Convert.ToBase64String(_proxyHelper.ProtectPassword(Encoding.UTF8.GetBytes(Password))) : null;
            _settings.IsProxyEnable = _isProxyEnable;
            _settings.IsAuthenticationRequired = _isAuthenticationRequired;
            _settings.Save();
            // Leaving editing mode here disables Apply and enables Edit again.
            ProxyEditingMode = false;
        }

        private bool CanApplyProxySettings(object parameter)
        {
            // Needs editing mode, and then either the proxy switched off or a non-empty address
            // and port plus, when authentication is on, a username and password. Example: editing,
            // proxy on, host "h", port "8080", authentication on and an empty password gives
            // false; the same with the proxy off gives true.
            return ProxyEditingMode && (!string.IsNullOrEmpty(_proxyAddress) &&
                                        !string.IsNullOrEmpty(_proxyPort) &&
                                        (!_isAuthenticationRequired ||
                                         _isAuthenticationRequired && !string.IsNullOrEmpty(_username) && !string.IsNullOrEmpty(Password))
                                        ||
                                        !IsProxyEnable);
        }

        private void ApplyProxyConfiguration(object parameter)
        {
            try
            {
                // Stays null when the proxy is off, and that null is what both registrations below
                // receive.
                WebProxy webProxy = null;
                if (IsProxyEnable)
                {
                    // A non-numeric port gives FormatException, one too large for an int
                    // OverflowException, and one outside -1..65535 ArgumentOutOfRangeException.
                    // All are caught below.
                    var proxyUri = new UriBuilder("http", _proxyAddress, int.Parse(_proxyPort)).Uri;
                    if (_isAuthenticationRequired)
                    {
                        NetworkCredential networkCredential = new NetworkCredential(_username, Password);
                        webProxy = new WebProxy(proxyUri, true, null, networkCredential);
                    }
                    else
                    {
                        webProxy = new WebProxy(proxyUri);
                    }
                }

                // Reached only after the URI was built, so a bad port leaves settings unsaved and
                // the form still in editing mode.
                SetProxySettings();
                // Passes the stored license path and the new proxy, or null, to the license
                // helper, then the same proxy to the container registration.
                _licenseHelper.RegisterLicenseUtility(_settings.LicenseFilePath, VELMELIN.Particles.Licensing.LicenseFile.Models.ApplicationType.Particles, webProxy);
                _serviceLocatorHelper.RegisterContainerUtility(webProxy);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentOutOfRangeException)
            {
                // The message is fetched by key from the message provider.
                new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("ProxySettinngs_InvalidAddress")).Show();
            }
        }

        private void EditProxyButtonClicked(object obj)
        {
            // Edit can run only while editing mode is off, so in practice this switches editing
            // on; it also switches the proxy on.
            ProxyEditingMode = !ProxyEditingMode;
            IsProxyEnable = true;
        }

        private void SettingsWindowViewModel_OnPathChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DownloadingPath)));
        }

        /// <summary>
        /// Forwards the action to the downloading-path command, which keeps it.
        /// </summary>
        public void SetUpdateContainerListAction(Action updateContainerListAction)
        {
            ((SelectDownloadingPath)SelectDownloadingPath).SetUpdateContainerListAction(updateContainerListAction);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
