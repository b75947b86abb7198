/*
 * Exports a report as XBRL to a caller-supplied stream. The ETL step builds contexts and facts
 * from the repositories. Reported filing indicators are converted to the model type. The builder
 * then assembles the XDocument, which is saved through a configured XmlWriter. The stream stays
 * open afterwards for the caller to manage.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using FilingIndicator = VELMELIN.Particles.ImportExport.XBRL.Model.FilingIndicator;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public sealed class XbrlExporter : IXbrlExporter
    {
        private readonly IEtl _etl;
        private readonly IXbrlBuilder _xbrlBuilder;
        private readonly ILogger _logger;

        public XbrlExporter(
            IEtl etl,
            IXbrlBuilder xbrlBuilder,
            ILogger<XbrlExporter> logger)
        {
            _etl = etl;
            _xbrlBuilder = xbrlBuilder;
            _logger = logger;
        }

        public void Export(
            IEnumerable<IDdsRepository> repositories,
            IEnumerable<IFilingIndicator> filingIndicators,
            IReport report,
            Stream outputStream)
        {
            var (contextProvider, factProvider) = _etl.Perform(repositories, report);

            var filingIndicatorTransport = GetFilingIndicators(filingIndicators);
            var xmlDocument = _xbrlBuilder.GetXDocument(report, factProvider, contextProvider, filingIndicatorTransport);
            // CloseOutput false leaves the caller's stream open when the writer is disposed.
            // OmitDuplicates drops namespace declarations that repeat one already in scope from an
            // ancestor.
            var settings = new XmlWriterSettings
            {
                CloseOutput = false,
                Encoding = new UpperCaseUtf8Encoding(),
                Indent = true,
                NewLineOnAttributes = false,
                OmitXmlDeclaration = false,
                WriteEndDocumentOnClose = true,
                NamespaceHandling = NamespaceHandling.OmitDuplicates
            };

            ProgressLogging.LogProgressIfEnabled(_logger, () => new(ProgressReporting.Status.Started, "Saving XBRL file."));
            // Disposing the writer flushes it, and WriteEndDocumentOnClose closes any element
            // still open.
            using (var writer = XmlWriter.Create(outputStream, settings))
            {
                xmlDocument.Save(writer);
            }
            ProgressLogging.LogProgressIfEnabled(_logger, () => new(ProgressReporting.Status.Finished, "Saving XBRL file."));
        }

        private IEnumerable<FilingIndicator> GetFilingIndicators(IEnumerable<IFilingIndicator> filingIndicators)
        {
            // Only indicators marked as reported are kept. Each table must have a "DatabaseID"
            // external code convertible to int. Select is deferred, so the conversion runs when
            // the builder enumerates the sequence.
            return filingIndicators
                .Where(x => x.IsReported)
                .Select(x => new FilingIndicator(
                    Convert.ToInt32(x.Table.ExternalCodes["DatabaseID"]),
                    x.IsFiled,
                    x.Table.FilingIndicatorCode));
        }
    }
}
