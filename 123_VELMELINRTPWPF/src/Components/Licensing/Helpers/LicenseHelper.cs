/*
 * Loads the application license and answers package questions from it. GetLicense asks the
 * registered license utility, and on failure a message box lets the user pick a license file; that
 * builds a new utility through an Autofac container, replaces the registered one and saves the
 * file path in the settings. GetPackage caches the last package found by GUID, and
 * CurrentPackageHasRight checks one right on the package whose GUID the settings hold as selected.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Forms;
using Autofac;
using Microsoft.Win32;
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.Particles.Licensing.LicenseFile.Autofac;
using VELMELIN.Particles.Licensing.LicenseFile.Exceptions;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Components.ContainerManagement.Helpers;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using ApplicationVersionHelper = VELMELIN.RTP.WPF.Components.Licensing.Helpers.ApplicationVersionHelper;

namespace VELMELIN.RTP.WPF.Components.Licensing.Helpers
{
    public class LicenseHelper
    {
        #region fields & constants

        private const string LICENSE_URL = "https://vendor.example/download-license/";

        /// <summary>
        /// Taken from the locator once at construction; ChooseLicenseFile writes the license path
        /// through it and CurrentPackageHasRight reads the selected GUID from it.
        /// </summary>
        private SettingsProvider _settingsProvider;
        /// <summary>
        /// Last package returned by GetPackage; GetLicense clears it, so a reloaded license is
        /// never answered from the old package.
        /// </summary>
        private IPackage _currentPackage;

        #endregion

        #region constructor

        public LicenseHelper()
        {
            _settingsProvider = new ServiceLocatorHelper().SettingsProvider;
        }

        #endregion

        #region methods

        /// <summary>
        /// Gets this applications license file.
        /// </summary>
        /// <returns> <b>null</b> if license file could not be resolved</returns>
        public ILicense GetLicense()
        {
            var licenseUtility = new ServiceLocatorHelper().LicenseUtility;
            try
            {
                _currentPackage = null;
                return licenseUtility.GetLicense();
            }
            catch (Exception e)
            {
                // Failures are not rethrown; the user is offered a way to recover, and whatever
                // that yields, possibly null, is returned.
                return HandleLicenseException(e);
            }
        }

        private ILicense HandleLicenseException(Exception e)
        {
            string errorId;

            // Only an UnableToResolveLicense without an inner exception counts as a missing file;
            // any other exception, or one wrapping a cause, is treated as a corrupted file.
            var missing = e is UnableToResolveLicense && e.InnerException == null;
            errorId = missing ? "LicenseHelper_FileMissing" : "LicenseHelper_FileCorrupted";

            var result = new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure(errorId)).Show();
            // OK or Yes opens the file picker, and its result is returned, including null when the
            // picker is cancelled.
            if (result == DialogResult.OK || result == DialogResult.Yes)
            {
                return ChooseLicenseFile();
            }

            // For a missing file, No opens the license download page through the shell and then
            // shows the same message again, so the user can pick the downloaded file; this repeats
            // until another answer is given.
            if (result == DialogResult.No && missing)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(LICENSE_URL) { UseShellExecute = true });
                return HandleLicenseException(e);
            }

            return null;
        }

        /// <summary>
        /// The new utility is registered and the path saved only if reading the license succeeds;
        /// otherwise the error goes back through HandleLicenseException, which may reopen this
        /// picker.
        /// </summary>
        public ILicense ChooseLicenseFile()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = "Choose a License File";
            dialog.Filter = "Particles licensing file (*.license) | *.license";

            if (dialog.ShowDialog() == true)
            {
                var licenseFilePath = dialog.FileName;

                _ = new ServiceLocatorHelper();
                ILicenseUtility licenseUtility = CreateLicenseUtility(licenseFilePath, ApplicationType.Particles);
                ILicense license;
                try
                {
                    license = licenseUtility.GetLicense();
                }
                catch (Exception e)
                {
                    return HandleLicenseException(e);
                }

                RegisterLicenseUtility(licenseUtility);

                // save licensefile location in settings
                _settingsProvider.LicenseFilePath = licenseFilePath;
                _settingsProvider.Save();
                return license;
            }

            return null;
        }

        /// <summary>
        /// Builds a utility for the given file and application type and makes it the registered
        /// ILicenseUtility.
        /// </summary>
        public void RegisterLicenseUtility(string licenseFilePath, ApplicationType applicationType, IWebProxy proxy = null)
        {
            RegisterLicenseUtility(CreateLicenseUtility(licenseFilePath, applicationType, proxy));
        }

        /// <summary>
        /// Register the <see cref="licenseUtility"/>. If there is a registered <see cref="LicenseUtility"/> it overrides it.
        /// </summary>
        /// <param name="licenseUtility"></param>
        private void RegisterLicenseUtility(ILicenseUtility licenseUtility)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();
            // Removing the old registration first lets the new utility replace any earlier one.
            if (serviceLocatorHelper.IsRegistered<ILicenseUtility>())
            {
                // remove the current registered license file
                serviceLocatorHelper.Unregister<ILicenseUtility>();
            }

            serviceLocatorHelper.Register<ILicenseUtility>(() => licenseUtility);
        }

        /// <summary>
        /// Creates a <see cref="ILicenseUtility"/> with the associated licenseFile
        /// </summary>
        /// <param name="licenseFilePath">path to licenseFile</param>
        /// <param name="applicationType">applicationType from previous selection.</param>
        /// <param name="proxy"></param>
        /// <exception cref="UnableToResolveLicense">This exceptions can be throw if an error in the LicenseFile lib happen.</exception>
        /// <returns></returns>
        private ILicenseUtility CreateLicenseUtility(string licenseFilePath, ApplicationType applicationType, IWebProxy proxy = null)
        {
            var apiServer = "https://api.vendor.example";
            var apiKey = "YOUR_API_KEY";
            var applicationVersion = new ApplicationVersionHelper().ApplicationVersion;

            // A fresh Autofac container is built on each call, separate from the application's own
            // locator.
            var builder = new ContainerBuilder();

            var proxyHelper = new ProxyHelper();
            proxy = proxyHelper.GetProxyFromSettings(proxy);

#pragma warning disable CS0618 // Type or member is obsolete
            return builder.AddLicenseFileUtilityIntegration(licenseFilePath, apiServer, apiKey, applicationVersion, applicationType.ToString(), proxy).Build().Resolve<ILicenseUtility>();
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public IPackage GetPackage(string selectedPackageGUID)
        {
            // Cache hit: the same GUID as the last lookup returns the stored package without
            // reloading the license.
            if (_currentPackage != null && _currentPackage.GUID == selectedPackageGUID)
            {
                return _currentPackage;
            }

            try
            {
                // Single throws InvalidOperationException when no package, or more than one, has
                // the GUID; both cases end in the missing-package message and null.
                _currentPackage = GetLicense().Packages.Single(x => x.GUID == selectedPackageGUID);
                return _currentPackage;
            }
            catch (InvalidOperationException)
            {
                new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("LicenseHelper_PackageMissing")).Show();
                return null;
            }
        }

        public ITaxonomy GetTaxonomyOrDefault(ContainerInfo containerInfo, IPackage package)
        {
            // Returns null when no taxonomy has the container's taxonomy name; a name shared by
            // two taxonomies throws instead.
            return package.Framework.Taxonomies.SingleOrDefault(x => x.Name == containerInfo.TaxonomyName);
        }

        public IApplicationBuild GetApplicationBuild(ITaxonomy taxonomy, string applicationVersion)
        {
            // Unlike the other lookups this uses Single, so a taxonomy without exactly one build
            // of this application type and version throws InvalidOperationException.
            return taxonomy.ApplicationBuilds.Single(x => x.ApplicationType == ApplicationType.Particles && x.Version == applicationVersion);
        }

        public IDatabaseCollection GetDatabaseCollectionOfDefault(ContainerInfo containerInfo, IApplicationBuild applicationBuild)
        {
            return applicationBuild.DatabaseCollections.SingleOrDefault(x => x.DataContainer.Version == containerInfo.ContainerVersion);
        }

        /// <summary>
        /// Check if the license of the currently selected package has a specific right.
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public bool CurrentPackageHasRight(Right right)
        {
            string? currentPackagedGuid = _settingsProvider.SelectedPackageGUID;

            // if no package is selected, return false
            if (string.IsNullOrEmpty(currentPackagedGuid))
            {
                return false;
            }

            // GetPackage may show a message box when the GUID is not in the license, so this check
            // can prompt the user.
            IPackage? currentPackage = GetPackage(currentPackagedGuid);

            // if the package could not be found, return false
            if (currentPackage == null)
            {
                return false;
            }

            return currentPackage.Rights.Contains(right);
        }

        #endregion
    }
}
