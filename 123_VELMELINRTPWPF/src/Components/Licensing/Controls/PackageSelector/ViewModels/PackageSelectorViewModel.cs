/*
 * Backs the window where the user picks a licensed package. The constructor registers the license
 * utility with the configured license file path. ReloadLicenseInformation then reads the license,
 * can refresh it online, and builds a package list ordered valid first and then by framework name.
 * Each change to the search text restarts a 300 ms timer, and its tick filters the list, so
 * filtering waits until typing pauses. Selecting a package stores its GUID in settings and closes
 * the window, while the nested PackageViewModel works out each package's validity from dates and
 * the running application version.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.Particles.Licensing.LicenseFile.Exceptions;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Components.Settings.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.Settings.Controls.Views;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using System.Diagnostics;
using log4net;

namespace VELMELIN.RTP.WPF.Components.Licensing.Controls.PackageSelector.ViewModels;

public class PackageSelectorViewModel : SearchTextCleaner, INotifyPropertyChanged
{
    private const string LICENSE_URL = "https://vendor.example/products/download-license/";
    private readonly Window _window;
    private readonly ServiceLocatorHelper _serviceLocatorHelper;
    private readonly SettingsProvider _settings;
    /// <summary>
    /// Debounce timer: every SearchString change restarts it, and its tick stops it before
    /// filtering.
    /// </summary>
    private readonly DispatcherTimer _searchTimer;
    private ILicense? _license;
    /// <summary>
    /// Full ordered list from the last license load; null until a license has been read.
    /// </summary>
    private IEnumerable<PackageViewModel>? _packages;
    /// <summary>
    /// The list bound to the view: either the full list or the current search result.
    /// </summary>
    private IEnumerable<PackageViewModel>? _visiblePackages;

    private string _searchStateLabel;
    private bool _isLoading;
    private bool _isEnabled;

    public string SearchStateLabel
    {
        get => _searchStateLabel;
        set
        {
            _searchStateLabel = value;
            OnPropertyChanged(nameof(SearchStateLabel));
        }
    }

    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
        }
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            OnPropertyChanged(nameof(IsEnabled));
        }
    }

    /// <summary>
    /// Also raises ShowNoLicenseMessage, because that property is derived from _license.
    /// </summary>
    public ILicense? License
    {
        get => _license;
        set
        {
            _license = value;
            OnPropertyChanged(nameof(License));
            OnPropertyChanged(nameof(ShowNoLicenseMessage));
        }
    }

    public bool ShowNoLicenseMessage => _license == null;

    public IEnumerable<PackageViewModel>? VisiblePackages
    {
        get => _visiblePackages;
        set
        {
            _visiblePackages = value;
            OnPropertyChanged(nameof(VisiblePackages));
        }
    }

    /// <summary>
    /// Does not filter directly; stopping and then starting resets the countdown. For example,
    /// typing "abc" quickly gives a single filter pass 300 ms after the last key.
    /// </summary>
    public override string SearchString
    {
        get => _searchString;
        set
        {
            _searchString = value;
            _searchTimer.Stop();
            _searchTimer.Start();

            OnPropertyChanged(nameof(SearchString));
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public ICommand ChangeLicenseCommand { get; }
    public ICommand PackageSelectedCommand { get; }
    public ICommand RefreshOnlineLicenseCommand { get; }
    public ICommand GenerateLicenseCommand { get; }
    public ICommand ClearSearchBarCommand { get; }

    public ICommand CloseWindowCommand { get; }

    public PackageSelectorViewModel(Window window)
    {
        _serviceLocatorHelper = new ServiceLocatorHelper();
        _settings = _serviceLocatorHelper.GetInstance<SettingsProvider>();
        _window = window;
        _isEnabled = true;
        _searchTimer = new DispatcherTimer();
        _searchTimer.Tick += OnSearchTimerTick!;
        _searchTimer.Interval = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 0, milliseconds: 300);

        // Both commands are disabled while loading; the refresh command also needs a loaded
        // license.
        ChangeLicenseCommand = new CommandHandler(ChooseLicenseFile, parameter => !IsLoading);
        PackageSelectedCommand = new CommandHandler(PackageSelected, parameter => !IsLoading);
        RefreshOnlineLicenseCommand = new CommandHandler(parameter => ReloadLicenseInformation(ReloadLicenseMode.Online), parameter => !IsLoading && License != null);
        GenerateLicenseCommand = new CommandHandler(OpenLicensingURL, parameter => true);
        // Enabled only when the inherited check finds characters in the search bar.
        ClearSearchBarCommand = new CommandHandler(ClearSearchBar, IsAnyCharInSearchBar);

        CloseWindowCommand  = new CommandHandler(WindowClose, parameter => true);

        // Runs in the constructor, before any reload reads the license through the helper.
        _serviceLocatorHelper.LicenseHelper.RegisterLicenseUtility(_settings.LicenseFilePath, ApplicationType.Desktop);
    }



    private void OpenLicensingURL(object obj)
    {
        Process.Start(new ProcessStartInfo(LICENSE_URL) { UseShellExecute = true });
    }

    /// <summary>
    /// Stopping first makes the tick fire once per pause; filtering is skipped until packages have
    /// been loaded.
    /// </summary>
    private void OnSearchTimerTick(object sender, EventArgs e)
    {
        _searchTimer.Stop();

        if (_packages != null)
        {
            FilterPackages(_searchString);
        }
    }

    /// <summary>
    /// Terms shorter than three characters clear the label and show the full list. Longer terms
    /// match case-insensitively against the framework name joined to the GUID, using the trimmed
    /// term. The length check counts untrimmed characters, so "  a" passes it and then searches for
    /// "a".
    /// </summary>
    public void FilterPackages(string searchTerm)
    {
        if (searchTerm.Length < 3)
        {
            SearchStateLabel = "";
            VisiblePackages = _packages;
            return;
        }

        // Where is lazy: Count enumerates it here, and the view enumerates it again when it binds.
        VisiblePackages = _packages.Where(package => (package.Package.Framework.Name + package.Package.GUID).ToLower().Contains(searchTerm.ToLower().Trim()));
        SearchStateLabel = $"Found: {VisiblePackages.Count()}";
    }

    /// <summary>
    /// Parameters that are not an IPackage are ignored.
    /// </summary>
    public void PackageSelected(object parameter)
    {
        if (parameter is IPackage selectedPackage)
        {
            _settings.SelectedPackageGUID = selectedPackage.GUID;
            _window.Close();
        }
    }

    /// <summary>
    /// Declared async void, so callers cannot await it; IsLoading stays true through the online
    /// refresh and disables the guarded commands. Offline mode only rereads the license. If no
    /// license is returned, the earlier package lists are left as they were.
    /// </summary>
    public async void ReloadLicenseInformation(ReloadLicenseMode reloadLicenseMode = ReloadLicenseMode.Offline)
    {
        IsLoading = true;
        var licenseHelper = _serviceLocatorHelper.LicenseHelper;
        License = licenseHelper.GetLicense();

        if (License != null)
        {
            var licenseUtility = _serviceLocatorHelper.LicenseUtility;

            if (reloadLicenseMode != ReloadLicenseMode.Offline)
            {
                try
                {
                    await licenseUtility.RefreshLicenseOnlineAsync(License);
                    // Reread after the refresh so the model holds the refreshed data.
                    License = licenseHelper.GetLicense();
                }
                catch (LicenseRefreshingException)
                {
                    // Defaults to No, so the settings window opens only when Online mode shows the
                    // box and the user answers Yes.
                    var result = System.Windows.Forms.DialogResult.No;
                    if (reloadLicenseMode == ReloadLicenseMode.Online)
                    {
                        var customMessageBox = new CustomMessageBox(_serviceLocatorHelper.MessageProvider.GetMessageStructure("PackageSelectorViewModel_RefreshError"));
                        result = customMessageBox.Show();
                    }

                    if (reloadLicenseMode == ReloadLicenseMode.Online && result == System.Windows.Forms.DialogResult.Yes)
                    {
                        var settingsWindow = new SettingsWindow();
                        settingsWindow.ShowDialog();
                    }
                }
            }

            // Sorting on !IsValid puts valid packages (false) before invalid ones (true). The
            // query is lazy, so validity is evaluated again each time the list is enumerated.
            _packages = License.Packages
                .Select(package => new PackageViewModel(package))
                .OrderBy(package => !package.IsValid)
                .ThenBy(package => package.Package.Framework.Name);

            VisiblePackages = _packages;
        }
        IsLoading = false;
    }

    /// <summary>
    /// The returned license is used only as a null check; the model reloads through the helper so
    /// that all state is set in one place.
    /// </summary>
    void ChooseLicenseFile(object parameter)
    {
        var license = _serviceLocatorHelper.LicenseHelper.ChooseLicenseFile();
        if (license != null)
        {
            ReloadLicenseInformation(ReloadLicenseMode.Offline);
        }
    }

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// With text in the search bar, the first close clears it; only an empty search closes the
    /// window.
    /// </summary>
    private void WindowClose(object parameter)
    {
        if (string.IsNullOrEmpty(SearchString))
        {
            _window.Close();
        }
        else
        {
            SearchString = string.Empty;
        }
    }

    /// <summary>
    /// Wraps one IPackage for display. Every validity-based property recomputes DetermineValidity
    /// against the current UTC date.
    /// </summary>
    public class PackageViewModel
    {
        private readonly ILog _logger;
        public IPackage Package { get; }

        private readonly ServiceLocatorHelper _serviceLocatorHelper = new();

        public PackageViewModel(IPackage package)
        {
            Package = package;
            _logger = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Fetched from the message provider on each read.
        /// </summary>
        public string TrialLicenseMessage => _serviceLocatorHelper.MessageProvider.GetMessageStructure("TrialLicenseMessage").Message;

        public bool IsValid => DetermineValidity() == PackageViewModelValidity.Valid;

        public Visibility IsPackageTooEarly
        {
            get
            {
                var validity = DetermineValidity();
                return validity == PackageViewModelValidity.DateTooEarly ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility IsPackageTooLate
        {
            get
            {
                var validity = DetermineValidity();
                return validity == PackageViewModelValidity.DateTooEarly ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public string PackageValidationLabel => ValidationString(DetermineValidity());
        public bool ShowPackageValidationLabel => !IsValid;

        /// <summary>
        /// Checks the start date, then the end date, then the application version, and returns the
        /// first failure. Dates are compared by day only, so a package whose To date is today is
        /// still valid. If From is day 10 and today is day 9, the result is DateTooEarly. The
        /// version check needs an exact string match against a Desktop build in some taxonomy.
        /// </summary>
        internal PackageViewModelValidity DetermineValidity()
        {
            var today = DateTime.UtcNow;
            if (today.Date < Package.From.Value.Date)
            {
                _logger.Info($"Computer date {today} is before package {Package.GUID} date: {Package.From}");
                return PackageViewModelValidity.DateTooEarly;
            }

            if (today.Date > Package.To.Value.Date)
            {
                _logger.Info($"Computer date {today} is after package {Package.GUID} date: {Package.To}");
                return PackageViewModelValidity.DateTooLate;
            }

            // Falls back to an empty string when there is no entry assembly or version, and an
            // empty string matches only a build whose Version is empty.
            string? applicationVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty;
            if (!Package.Framework.Taxonomies.Any(taxonomy => taxonomy.ApplicationBuilds.Any(build => build.ApplicationType == ApplicationType.Desktop && build.Version == applicationVersion)))
            {
                _logger.Info($"Application version {applicationVersion} is not included in the package {Package.GUID}");
                return PackageViewModelValidity.ApplicationVersionInvalid;
            }

            return PackageViewModelValidity.Valid;
        }

        /// <summary>
        /// Maps each failure to its localized message; Valid and any unmapped value give an empty
        /// string.
        /// </summary>
        internal string ValidationString(PackageViewModelValidity packageValidity)
        {
            return packageValidity switch
            {
                PackageViewModelValidity.DesktopLicenceMissing => _serviceLocatorHelper.MessageProvider.GetMessageStructure("PackageSelectorViewModel_DesktopLicenceMissing").Message,
                PackageViewModelValidity.DateTooEarly => _serviceLocatorHelper.MessageProvider.GetMessageStructure("PackageSelectorViewModel_DateTooEarly").Message,
                PackageViewModelValidity.DateTooLate => _serviceLocatorHelper.MessageProvider.GetMessageStructure("PackageSelectorViewModel_DateTooLate").Message,
                PackageViewModelValidity.ApplicationVersionInvalid => _serviceLocatorHelper.MessageProvider.GetMessageStructure("PackageSelectorViewModel_ApplicationVersionInvalid").Message,
                _ => "",
            };
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Result of DetermineValidity; the order of the checks there, not the order of these members,
    /// decides which failure is reported.
    /// </summary>
    internal enum PackageViewModelValidity
    {
        Valid,
        DesktopLicenceMissing,
        DateTooLate,
        DateTooEarly,
        ApplicationVersionInvalid
    }
}
