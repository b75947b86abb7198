/*
 * Fills report properties from a Visual Excel workbook before import and tells the wizard whether
 * it may continue. Each property is read through a Result. When a read fails, the module keeps its
 * prior value, the date falls back to the current time and the currency to the given default. The
 * entity identifier is checked only when both identifier and scheme are read, and an unregistered
 * pair stops the wizard after offering to open the identifier settings.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.WPF.ImportExport.Helpers.QuickExcelReader;
using VELMELIN.RTK.WPF.ImportExport.Models.Export;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import;

internal sealed class VisualExcelImporterHelper
{
    private readonly IModuleRepository _moduleRepository;
    private readonly IEventBus _eventBus;

    public VisualExcelImporterHelper(IModuleRepository moduleRepository, IEventBus eventBus)
    {
        _moduleRepository = moduleRepository;
        _eventBus = eventBus;
    }

    public bool HandleVisualExcelInstance(
        Controls.ReportProperties.Models.Report report,
        string defaultCurrency,
        IEnumerable<IEntityIdentifier> entityIdentifiers,
        string instanceLocation
        )
    {
        // True lets the wizard continue and false keeps it on the file page; each false path has
        // already shown a message box.
        try
        {
            using QuickReportPropertiesReader reader = new(_moduleRepository, instanceLocation);
            Result<IModule> moduleResult = reader.GetModule();
            if (moduleResult.IsSuccess)
            {
                report.Module = moduleResult.Value;
            }

            Result<DateTime> reportPeriod = reader.GetPeriod();
            // For example, a workbook without a readable period gets the current date and time
            // instead of failing.
            report.Date = reportPeriod.IsSuccess ? reportPeriod.Value : DateTime.Now;

            Result<string> reportCurrency = reader.GetCurrency();
            report.Currency = reportCurrency.IsSuccess ? reportCurrency.Value : defaultCurrency;

            Result<string> identifierSchema = reader.GetIdentifierSchema();
            Result<string> identifier = reader.GetIdentifier();
            // If either value is missing, the report keeps no identifier and the method still
            // returns true.
            if (identifier.IsSuccess && identifierSchema.IsSuccess)
            {
                EntityIdentifier entityIdentifier = new(identifier.Value, identifierSchema.Value);

                // A match needs both identifier and scheme to be equal; SingleOrDefault throws if
                // the list holds the same pair more than once.
                if (entityIdentifiers.SingleOrDefault(identifier => identifier.Identifier == entityIdentifier.Identifier && identifier.Scheme == entityIdentifier.Scheme) is not null)
                {
                    report.Identifier = entityIdentifier.Identifier;
                    report.Scheme = entityIdentifier.Scheme;
                }
                else
                {
                    MessageBoxResult openEntityIdentifierSettings = MessageBox.Show(
                        "Entity Identifier is not registered, \n\nOpen Entity Identifier Settings to add it right now?",
                        "Entity Identifier not in your Package",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question);
                    if (openEntityIdentifierSettings == MessageBoxResult.Yes)
                    {
                        // The event carries the unregistered pair; the method returns false
                        // whichever button is chosen.
                        _eventBus.PublishEvent(new OpenEntityIdentifierSettingsEvent(entityIdentifier));
                    }
                    return false;
                }
            }
            return true;
        }
        catch (IOException)
        {
            MessageBox.Show("Make sure that the file you are trying to import is not opened in any other application and try again.", "Problem Accessing the File", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }
        catch (WorksheetNotFoundException)
        {
            return true;
        }
    }
}
