/*
 * Reads module, report date, currency and entity identifier from an XBRL instance into the
 * wizard's report and returns whether the import may continue. Each property has its own try
 * block. A missing module, date or identifier shows a warning and returns false, while a missing
 * currency silently falls back to the default. The identifier must also match an entry in the
 * registered list; otherwise the user may open the identifier settings through the event bus, and
 * the method returns false. Malformed XML raised at any step is caught by the outer handler.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportCurrencyExceptions;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportDateExceptions;
using VELMELIN.RTK.WPF.ImportExport.Models.Export;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using EntityIdentifierExceptions = VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetEntityIdentiferExceptions;
using ModuleExceptions = VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import
{
    public class XBRLImporterHelper
    {
        public bool HandleXBRLInstance(
            Controls.ReportProperties.Models.Report report,
            string defaultCurrency,
            IModuleRepository moduleRepository,
            IDatabase database,
            IEnumerable<IEntityIdentifier> entityIdentifiers,
            string instanceLocation,
            IEventBus eventBus)
        {
            // Properties are set in order, so on a false return the report may already carry a
            // module, date or currency from earlier steps.
            try
            {
                // If constructing the reader throws XmlException, the outer handler reports the
                // file as invalid XBRL.
                XBRLReportUtility reader = new(instanceLocation, moduleRepository, database);

                try
                {
                    report.Module = reader.GetModule();
                }
                catch (Exception ex) when (ex is ModuleExceptions.AttributeNotFoundException || ex is ModuleExceptions.ElementNotFoundException || ex is ModuleExceptions.ModuleNotFoundException)
                {
                    _ = MessageBox.Show($"{ex.Message}\r\n\r\nMake sure to select the correct Framework or XBRL file.", "Module Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                try
                {
                    report.Date = reader.GetReportDate();
                }
                catch (Exception ex) when (ex is ReportDateNotFoundException || ex is ReportDateNotParsableException)
                {
                    _ = MessageBox.Show(ex.Message, "Report Date Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                try
                {
                    report.Currency = reader.GetReportCurrency();
                }
                catch (CurrencyNotFoundException)
                {
                    report.Currency = defaultCurrency;
                }

                try
                {
                    VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Models.EntityIdentifier reportEntityIdentifier = reader.GetEntityIdentifier();
                    // The value is converted to the settings-side type so it can be compared with
                    // the registered list and sent with the event.
                    EntityIdentifier entityIdentifier = new(reportEntityIdentifier.Identifier, reportEntityIdentifier.Scheme);

                    // A match needs both identifier and scheme to be equal; SingleOrDefault throws
                    // if the same pair is registered twice.
                    if (entityIdentifiers.SingleOrDefault(identifier => identifier.Identifier == entityIdentifier.Identifier && identifier.Scheme == entityIdentifier.Scheme) is null)
                    {
                        MessageBoxResult openEntityIdentifierSettings = MessageBox.Show(
                            "Entity Identifier is not registered in the package, \n\nOpen Entity Identifier Settings to add it right now?",
                            "Entity Identifier not in your Package",
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question);
                        if (openEntityIdentifierSettings == MessageBoxResult.Yes)
                        {
                            eventBus.PublishEvent(new OpenEntityIdentifierSettingsEvent(entityIdentifier));
                        }
                        // Returns false even when the user opens the settings, so the wizard stays
                        // on the file page.
                        return false;
                    }
                    // Identifier and scheme are copied only once the pair is confirmed as
                    // registered.
                    report.Identifier = entityIdentifier.Identifier;
                    report.Scheme = entityIdentifier.Scheme;
                }
                catch (Exception ex) when (ex is EntityIdentifierExceptions.AttributeNotFoundException || ex is EntityIdentifierExceptions.ElementNotFoundException)
                {
                    _ = MessageBox.Show(ex.Message, "Entity Identifier Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                return true;
            }
            catch (XmlException)
            {
                _ = MessageBox.Show("Make sure that the file is a valid XBRL report", "Invalid XBRL File", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
        }
    }
}
