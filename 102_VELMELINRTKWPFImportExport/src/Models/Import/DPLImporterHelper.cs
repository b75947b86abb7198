/*
 * Reads the report properties from a Data Point List workbook and copies them onto a Report before
 * an import, deciding whether the import may go on. HandleDPLInstance opens a
 * QuickReportPropertiesReader on the file and requires a module. It falls back to the current time
 * and the caller's default currency when the period or currency can't be read. It then checks the
 * identifier and scheme pair against the registered ones. The failures it handles are shown to the
 * user in a message box and end in a false return.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.WPF.ImportExport.Helpers.QuickExcelReader;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import
{
    internal class DPLImporterHelper
    {
        /// <summary>
        /// The report is changed in place as properties are read, so a false return after the
        /// module check still leaves the module, date and currency set. Exceptions other than the
        /// two caught below reach the caller.
        /// </summary>
        public bool HandleDPLInstance(Report report, string defaultCurrency, IModuleRepository moduleRepository, IEnumerable<IEntityIdentifier> entityIdentifiers, string instanceLocation, IEventBus eventBus)
        {
            try
            {
                // The using block disposes the reader on every return and exception path, which
                // releases the workbook file.
                using (QuickReportPropertiesReader reportProperties = new QuickReportPropertiesReader(moduleRepository, instanceLocation))
                {
                    Result<IModule> module = reportProperties.GetModule();
                    if (module.IsSuccess)
                    {
                        report.Module = module.Value;
                    }
                    else
                    {
                        MessageBox.Show("Unable to find module - make sure to select the correct file for selected package.",
                            "Module Not Found",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return false;
                    }

                    Result<DateTime> period = reportProperties.GetPeriod();
                    // A period that can't be read becomes DateTime.Now, the local time of the
                    // import rather than a reporting date.
                    report.Date = period.IsSuccess ? period.Value : DateTime.Now;

                    Result<string> currency = reportProperties.GetCurrency();
                    report.Currency = currency.IsSuccess ? currency.Value : defaultCurrency;


                    Result<string> identifierSchema = reportProperties.GetIdentifierSchema();
                    Result<string> identifier = reportProperties.GetIdentifier();
                    // If either the identifier or its schema can't be read, the registration check
                    // is skipped and the method returns true with the report's Identifier and
                    // Scheme unchanged.
                    if (identifier.IsSuccess && identifierSchema.IsSuccess)
                    {
                        EntityIdentifier entityIdentifier = new EntityIdentifier(identifier.Value, identifierSchema.Value);
                        // SingleOrDefault throws InvalidOperationException when two registered
                        // entries share the same identifier and scheme, and that exception is not
                        // caught here.
                        if (entityIdentifiers.SingleOrDefault(identifier => identifier.Identifier == entityIdentifier.Identifier && identifier.Scheme == entityIdentifier.Scheme) != null)
                        {
                            report.Identifier = entityIdentifier.Identifier;
                            report.Scheme = entityIdentifier.Scheme;
                        }
                        else
                        {
                            // The method returns false whether the user answers Yes or No. Yes
                            // only publishes the event that opens the settings, so the import has
                            // to be started again after the identifier is added.
                            MessageBoxResult result = MessageBox.Show("Entity Identifier is not registered, \n\n" +
                                "Open Entity Identifier Settings to add it right now?",
                                "Entity Identifier not in your Package",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Information);
                            if (result == MessageBoxResult.Yes)
                            {
                                eventBus.PublishEvent(new OpenEntityIdentifierSettingsEvent(entityIdentifier));
                            }
                            return false;
                        }
                    }
                    return true;
                }
            }
            catch (IOException)
            {
                // An IOException here is shown to the user as the file being held open by another
                // application.
                MessageBox.Show("Make sure that the file you are trying to import is not opened in any other application and try again.",
                                "Problem Accessing the File",
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return false;
            }
            catch (WorksheetNotFoundException)
            {
                // A missing worksheet is treated as the file not being a Data Point List workbook.
                MessageBox.Show("Make sure that the file you are trying to import is a Data Point List file.",
                                "Can't Read the File",
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return false;
            }
        }
    }
}
