/*
 * Assembles the XBRL instance: the declaration and root element, the schema reference, the units,
 * then the contexts, each directly followed by its facts. The empty context comes first, together
 * with the filing indicators that refer to it and any facts in it. The other contexts follow in
 * the provider's enumeration order. This context-then-facts order is what the streaming
 * instruction's contextBuffer of 1 announces. Finally a streaming instruction, a generator
 * processing instruction and a SHA-256 checksum comment are added.
 */
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using FilingIndicator = VELMELIN.Particles.ImportExport.XBRL.Model.FilingIndicator;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML
{
    public sealed class XbrlBuilder : IXbrlBuilder
    {
        private const string VERSION = "1.0";
        private const string ENCODING = "UTF-8";

        private const string COMMENTARY_TARGET = "instance-generator";
        /// <summary>
        /// Format arguments are the generator name, its version and the creation time, written to
        /// the second with a "T" separator.
        /// </summary>
        private const string COMMENTARY_DATA = "id=\"{0}\" version=\"{1}\" creationdate=\"{2:yyyy-MM-ddTHH:mm:ss}\"";

        private const string STREAMING_TARGET = "xbrl-streamable-instance";
        private const string STREAMING_DATA = "version=\"1.0\" contextBuffer=\"1\"";

        private const string ProgressMessage = "Bulding XBRL document.";
        private readonly IXbrlElementWriter _xbrlElementWriter;
        private readonly ISchemaRefElementWriter _schemaRefElementWriter;
        private readonly IUnitWriter _unitWriter;
        private readonly IContextWriter _contextWriter;
        private readonly IFactWriter _factWriter;
        private readonly IFilingIndicatorWriter _filingIndicatorWriter;
        private readonly ILogger _logger;

        public XbrlBuilder(
            IXbrlElementWriter xbrlElementWriter,
            ISchemaRefElementWriter schemaRefElementWriter,
            IUnitWriter unitWriter,
            IContextWriter contextWriter,
            IFactWriter factWriter,
            IFilingIndicatorWriter filingIndicatorWriter,
            ILogger<XbrlBuilder> logger)
        {
            _xbrlElementWriter = xbrlElementWriter;
            _schemaRefElementWriter = schemaRefElementWriter;
            _unitWriter = unitWriter;
            _contextWriter = contextWriter;
            _factWriter = factWriter;
            _filingIndicatorWriter = filingIndicatorWriter;
            _logger = logger;
        }

        public XDocument GetXDocument(
            IReport report,
            IFactProvider factProvider,
            IContextProvider contextProvider,
            IEnumerable<FilingIndicator> filingIndicators)
        {
            ProgressLogging.LogProgressIfEnabled(_logger, () => new(ProgressReporting.Status.Started, ProgressMessage));
            //
            // Creating basic XML elements
            //
            var document = new XDocument();
            document.Declaration = new XDeclaration(VERSION, ENCODING, null);

            var xbrlElement = _xbrlElementWriter.GetXbrlElement();
            document.Add(xbrlElement);

            xbrlElement.Add(_schemaRefElementWriter.GetSchemaRefElement(xbrlElement, report.Module));

            var unitElements = _unitWriter.GetUnitElements(xbrlElement, factProvider);
            // Maps each unit key to its element's id attribute; the fact writer uses these ids as
            // unitRef values. Every unit element must carry an id, or Value throws.
            var unitRefMapping = unitElements.ToDictionary(x => x.Key, x => x.Value.Attribute("id").Value);

            foreach (var element in unitElements.Values)
                xbrlElement.Add(element);

            //
            // Creatint XBRL facts and needed contexts
            //
            // NOTE: We take the first element, since the empty context is there.
            var emptyContext = contextProvider.Contexts
                .First(x => !x.Value.Elements.Any())
                .Value;
            // The empty context is the first context with no elements. Single needs exactly one
            // name, and ContextFactory registers each context with one name.
            var contextName = contextProvider.UIDToNameMapping[emptyContext.UID].Single();
            xbrlElement.Add(_contextWriter.GetContextElement(xbrlElement, emptyContext, contextName, report));
            // Filing indicators are tied to the empty context's name, which is "c-1" when
            // ContextFactory built the provider.
            xbrlElement.Add(_filingIndicatorWriter.GetFilingIndicatorElement(xbrlElement, filingIndicators, contextName));

            // allFacts and count are shared by both loops below, so progress runs from 1 to the
            // total across all contexts.
            int allFacts = factProvider.Facts.Count();
            int count = 1;

            // Groups facts by context id. Indexing an ILookup with a missing key returns an empty
            // sequence rather than throwing.
            var factsPerContext = factProvider.Facts.ToLookup(x => x.ContextId, x => x);

            if (factsPerContext.Contains(contextName))
            {
                foreach (var fact in factsPerContext[contextName])
                {
                    ProgressLogging.LogProgressIfEnabled(_logger, () => new CountProgress(count++, allFacts, ProgressReporting.Status.Started, ProgressMessage), true);
                    xbrlElement.Add(_factWriter.GetFactElement(xbrlElement, fact, unitRefMapping));
                }
            }

            // The empty context is skipped here because it has already been written above.
            foreach (var context in contextProvider.Contexts.Where(x => x.Key != emptyContext.UID))
            {
                contextName = contextProvider.UIDToNameMapping[context.Key].Single();
                xbrlElement.Add(_contextWriter.GetContextElement(xbrlElement, context.Value, contextName, report));

                // A context with no facts yields an empty sequence from the lookup, so it is
                // written with nothing after it.
                foreach (var fact in factsPerContext[contextName])
                {
                    ProgressLogging.LogProgressIfEnabled(_logger, () => new CountProgress(count++, allFacts, ProgressReporting.Status.Started, ProgressMessage), true);
                    xbrlElement.Add(_factWriter.GetFactElement(xbrlElement, fact, unitRefMapping));
                }
            }

            // 
            // Adding instructions; the streaming one goes into the root first, so that the
            // checksum covers the root as written.
            // 
            AddStreamingInstruction(document);
            // The generator instruction is placed before the root and the checksum comment after
            // it, so neither is part of the hashed root text.
            AddCommentary(document);

            ProgressLogging.LogProgressIfEnabled(_logger, () => new(ProgressReporting.Status.Finished, ProgressMessage));

            return document;
        }

        private void AddCommentary(XDocument document)
        {
            // GetEntryAssembly can return null, for example when called from unmanaged code. In
            // that case fixed name and version values are written instead.
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly is not null)
            {
                var assemblyName = entryAssembly.GetName();
                document.Root!.AddBeforeSelf(
                        new XProcessingInstruction(
                            COMMENTARY_TARGET,
                            string.Format(
                                COMMENTARY_DATA,
                                assemblyName.Name,
                                assemblyName.Version,
                                DateTime.Now)));
            }
            else
            {
                document.Root!.AddBeforeSelf(
                        new XProcessingInstruction(
                            COMMENTARY_TARGET,
                            string.Format(
                                COMMENTARY_DATA,
                                "ReportSuite",
                                "1.0.0.0",
                                DateTime.Now)));
            }

            // Create a SHA256 hasher
            using (var sha256 = SHA256.Create())
            {
                // Hashes the UTF-8 bytes of the root's XElement.ToString form with SHA-256 and
                // stores the Base64 text in a comment after the root.
                document.Root!.AddAfterSelf(new XComment(
                    "Checksum: " + Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(document.Root.ToString())))));
            }
        }

        private void AddStreamingInstruction(XDocument document)
            => document.Root!.AddFirst(new XProcessingInstruction(STREAMING_TARGET, STREAMING_DATA));
    }
}
