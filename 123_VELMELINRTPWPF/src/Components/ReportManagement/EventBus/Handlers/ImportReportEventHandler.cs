/*
 * Handles an import-report event by resolving the database, repositories, DDS mapping utility,
 * container, event bus, messages and license helper from the service locator, then showing an
 * import wizard as a modal dialog. The wizard is given four file formats, each paired with a flag
 * computed from a license right. The simple XBRL format also requires every module to carry a
 * non-null CsvJson external code. Entity identifiers from a JSON file and the currency list are
 * gathered before the dialog is built. The page provider is disposed when the dialog closes, and
 * garbage collection is then forced.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.Particles.InstanceGenerator;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using Autofac;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.Settings;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models;
using VELMELIN.RTK.WPF.ImportExport.Models.Import;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;
using VELMELIN.RTK.WPF.ImportExport.Views;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IDatabase = VELMELIN.DAL.Connector.IDatabase;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
  internal class ImportReportEventHandler : EventHandlerBase, IEventHandler<ImportReportEvent>
  {
    public ImportReportEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(ImportReportEvent _event)
    {
      ServiceLocatorHelper serviceLocator = new ServiceLocatorHelper();
      IDatabase database = serviceLocator.GetInstance<IDatabase>();
      IFilingIndicatorRepository filingRepository = serviceLocator.GetInstance<IFilingIndicatorRepository>();
      IReportRepository reportRepository = serviceLocator.GetInstance<IReportRepository>();
      ITableGroupRepository tableGroupRepository = serviceLocator.GetInstance<ITableGroupRepository>();
      ITableRepository tableRepository = serviceLocator.GetInstance<ITableRepository>();
      IDDSMappingUtility ddsMappingUtility = serviceLocator.GetInstance<IDDSMappingUtility>();
      VELMELIN.DPM.DTO.Repository.IModuleRepository importRepository = serviceLocator.GetInstance<VELMELIN.DPM.DTO.Repository.IModuleRepository>();
      VELMELIN.RTK.DPM.DTO.Repository.IModuleRepository moduleRepository = serviceLocator.GetInstance<VELMELIN.RTK.DPM.DTO.Repository.IModuleRepository>();
      IContainer container = serviceLocator.Container;
      IEventBus eventBus = serviceLocator.EventBus;
      MessageProvider messageProvider = serviceLocator.MessageProvider;
      LicenseHelper licenseHelper = serviceLocator.LicenseHelper;
      // EntityIdentifierHelper receives only this file name, and the identifiers it returns go
      // unchanged into the page provider.
      const string idFile = "entityidentifiers.json";
      EntityIdentifierHelper helper = new(idFile);
      var identifiers = helper.GetEntityIdentifiers();

      // The list order is the order handed to the page provider. For example, if one of three
      // modules lacks a CsvJson code, the SimpleXbrlInstance flag is false even when the full XBRL
      // import right is present.
      var availableFormats = new List<IFileFormat> {
        new FileFormat(FormatType.FullXbrlInstance, messageProvider, licenseHelper.CurrentPackageHasRight(Right.FullXbrlImport)),
        new FileFormat(FormatType.XbrlCsv, messageProvider, licenseHelper.CurrentPackageHasRight(Right.XbrlCsvImport)),
        new FileFormat(FormatType.ExcelConvention, messageProvider, licenseHelper.CurrentPackageHasRight(Right.ExcelImport)),
        new FileFormat(FormatType.SimpleXbrlInstance, messageProvider, licenseHelper.CurrentPackageHasRight(Right.FullXbrlImport) && CanBeImportedFromXbrlCsv(importRepository.GetAll()))
      };

      var currencies = new CurrenciesHelper().GetCurrencies();
      // Creating the window and calling ShowDialog happen on the UI thread. Invoke blocks this
      // handler until the dialog closes and the collections below finish.
      Application.Current.Dispatcher.Invoke(() =>
      {
        WizardWindow importWindow = new();
        // The using block disposes the provider as soon as ShowDialog returns. The provider also
        // receives the window itself.
        using (ImportWizardPageProvider provider = new(
          database,
          availableFormats,
          reportRepository, tableRepository, tableGroupRepository, filingRepository, ddsMappingUtility, moduleRepository, container, identifiers, eventBus, importWindow, currencies, 
          serviceLocator.SettingsProvider.DefaultCurrency))
        {
          importWindow.DataContext = new WizardViewModel(provider);
          importWindow.ShowDialog();
        }

        // Collect, wait for finalizers, then collect again, so objects that become unreachable
        // only after their finalizers run are reclaimed in the second pass.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
      });
    }

    private bool CanBeImportedFromXbrlCsv(IEnumerable<IModule> modules)
    {
      // All returns true for an empty sequence, so with no modules the flag depends on the license
      // right alone. A module passes only when ExternalCodes has a CsvJson key whose value is not
      // null.
      return modules.All(m => m.ExternalCodes.TryGetValue("CsvJson", out var value) && value != null);
    }
  }
}
