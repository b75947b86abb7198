/*
 * Reads the header data of an XBRL-CSV instance and copies it onto a report model before an
 * import, showing a WPF message box for each problem. The scope passed to HandleXBRLInstance must
 * be able to resolve the report utility factory, which CreateHelperLifetimeScope registers.
 * HandleXBRLInstance fills the module, date, currency and entity identifier in that order and
 * returns false at the first failure. Fields set before a failure stay set on the report.
 */
using Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;
using System.Windows;
using ReportModel = VELMELIN.RTK.WPF.Controls.ReportProperties.Models.Report;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6;

public class XbrlCsvImporterHelper
{
    public ILifetimeScope CreateHelperLifetimeScope(ILifetimeScope rootLifetimeScope)
    {
        // The caller owns the returned scope and must dispose it.
        return rootLifetimeScope.BeginLifetimeScope(ls => ls.AddXbrlCsvImportReportUtility());
    }  

    public bool HandleXBRLInstance(ReportModel report, string defaultCurrency, IModuleRepository moduleRepository, ILifetimeScope lifetimeScope, IEnumerable<IEntityIdentifier> entityIdentifiers, string instanceLocation, IEventBus eventBus)
    {
        // The utility is disposed when the method returns, on every path.
        using var utilityResult = lifetimeScope.Resolve<IXbrlCsvReportUtilityFactory>().CreateUtilityForReport(instanceLocation);

        try
        {
            var module = utilityResult.GetModule().ModuleCode;

            // The module lookup key is built from the framework, taxonomy and module codes with
            // their owners. Release codes are optional and are passed as null when absent.
            report.Module = moduleRepository.GetByCode(new FraTaxCode(module.TaxonomyCode.FrameworkCode.OwnerCode.BusinessCode, module.TaxonomyCode.FrameworkCode.BusinessCode, module.TaxonomyCode.FrameworkCode.ReleaseCode?.BusinessCode, module.TaxonomyCode.OwnerCode.BusinessCode, module.TaxonomyCode.BusinessCode, module.TaxonomyCode.Version, module.TaxonomyCode.ReleaseCode?.BusinessCode, module.OwnerCode.BusinessCode, module.BusinessCode, module.ReleaseCode?.BusinessCode));
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\r\n\r\nMake sure to select the correct file.", "Module Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        try
        {
            report.Date = utilityResult.GetReportDate();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Report Date Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        try
        {
            report.Currency = utilityResult.GetReportCurrency().ISOCurrencyCode.LocalName;
        }
        catch (Exception _)
        {
            // A missing or unreadable currency is not treated as an error; the report silently
            // falls back to defaultCurrency.
            report.Currency = defaultCurrency;
        }

        try
        {
            var rawEntityIdentifier = utilityResult.GetEntityIdentifier();
            EntityIdentifier entityIdentifier = new(rawEntityIdentifier.Identifier, rawEntityIdentifier.Scheme);

            // SingleOrDefault throws when two registered identifiers match. That exception lands
            // in the catch below and is reported as "Entity Identifier Not Found".
            var result = entityIdentifiers.SingleOrDefault(identifier => identifier.Identifier == entityIdentifier.Identifier && identifier.Scheme == entityIdentifier.Scheme);

            if (result is null)
            {
                // Answering Yes only publishes an event to open the settings; the method returns
                // false either way, so the import does not continue.
                if (MessageBox.Show("Entity Identifier is not registered in the package, \n\nOpen Entity Identifier Settings to add it right now?", "Entity Identifier not in your Package", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    eventBus.PublishEvent(new OpenEntityIdentifierSettingsEvent(entityIdentifier));
                return false;
            }

            // Identifier and scheme are written only after a registered match is confirmed.
            report.Identifier = entityIdentifier.Identifier;
            report.Scheme = entityIdentifier.Scheme;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Entity Identifier Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        return true;

    }
}
