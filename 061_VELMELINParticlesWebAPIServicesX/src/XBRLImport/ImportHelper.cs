/*
 * Imports an XBRL instance in two passes through an Autofac scope. First, a report utility reads
 * the file's currency and entity identifier. Then an importer, resolved with that currency, does
 * the import itself. If the currency cannot be read, EUR is used instead.
 */
using Autofac;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport
{
    public class ImportHelper : IImportHelper
    {
        public IReport Import(string instanceFile, ILifetimeScope lifeTimeScope)
        {
            var reportInfo = GetReportInfo(instanceFile, lifeTimeScope);

            // Autofac matches a NamedParameter to the constructor parameter with the same name, so
            // the importer is built with the currency read from this file, or with EUR from
            // GetCurrency.
            return lifeTimeScope.Resolve<IImporter>(new NamedParameter("currency", reportInfo.Currency)).Import(instanceFile);
        }

        private ReportInfo GetReportInfo(string instanceFile, ILifetimeScope lifeTimeScope)
        {
            // The utility is resolved for each call, with the instance file path as its named
            // constructor argument; ImporterAutofacConfiguration registers it as itself for this
            // purpose.
            var reportUtility = lifeTimeScope.Resolve<XBRLReportUtility>(new NamedParameter("xbrlReportFilePath", instanceFile));
            var currency = GetCurrency(reportUtility);
            var entityIdentifier = reportUtility.GetEntityIdentifier();
            return new ReportInfo(entityIdentifier.Identifier, entityIdentifier.Scheme, currency);
        }

        private string GetCurrency(XBRLReportUtility reportUtility)
        {
            try
            {
                return reportUtility.GetReportCurrency();
            }
            catch
            {
                // Any exception from reading the currency is swallowed whatever its type, and EUR
                // is returned so the import can still go ahead.
                return "EUR";
            }

        }

        private class ReportInfo
        {
            public ReportInfo(string identifier, string schema, string currency)
            {
                Identifier = identifier;
                Schema = schema;
                Currency = currency;
            }

            public string Identifier { get; }

            public string Schema { get; }

            public string Currency { get; }
        }
    }
}
