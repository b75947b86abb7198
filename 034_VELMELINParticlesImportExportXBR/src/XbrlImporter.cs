/*
 * Runs a full XBRL import. The stream is parsed into an XDocument, and filing indicators are
 * resolved and stored. Facts and contexts are then extracted from the same document, the ETL
 * writes them into the DDS repositories, and each repository commits. Progress is logged around
 * loading and committing.
 */
using System.Xml.Linq;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls;
using VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XBRL.Import;

public sealed class XbrlImporter : IXbrlImporter
{
    private const string LoadingXbrlProgressMessage = "Loading XBRL into memory.";
    private const string SavingDdsChangesProgressMessage = "Saving imported facts.";

    private readonly IFilingIndicatorResolver _filingIndicatorResolver;
    private readonly IFilingIndicatorRepository _filingIndicatorRepository;
    private readonly IFactFactory _factFactory;
    private readonly IContextFactory _contextFactory;
    private readonly IEtl _etl;
    private readonly ILogger _logger;

    public XbrlImporter(
        IFilingIndicatorResolver filingIndicatorResolver,
        IFilingIndicatorRepository filingIndicatorRepository,
        IFactFactory factFactory,
        IContextFactory contextFactory,
        IEtl etl,
        ILogger<XbrlImporter> logger)
    {
        _filingIndicatorResolver = filingIndicatorResolver;
        _filingIndicatorRepository = filingIndicatorRepository;
        _factFactory = factFactory;
        _contextFactory = contextFactory;
        _etl = etl;
        _logger = logger;
    }

    public void Import(IReport report, IEnumerable<IDdsRepository> ddsRepositories, Stream inputStream)
    {
        var xbrlDocument = LoadXbrlDocument(inputStream);

        // Filing indicators are stored before any fact is read, so they are already set even if
        // fact extraction later throws.
        var filingIndicators = _filingIndicatorResolver.ResolveFilingIndicators(xbrlDocument, report);

        foreach (var filingIndicator in filingIndicators)
            _filingIndicatorRepository.SetFilingIndicator(filingIndicator);

        var facts = _factFactory.GetFactProvider(xbrlDocument);
        var contexts = _contextFactory.GetContextProvider(xbrlDocument);

        // The ETL receives both providers together, and nothing is committed until it returns, so
        // an exception here leaves every repository uncommitted by this method.
        _etl.Execute(ddsRepositories, facts, contexts);

        CommitDdsChanges(ddsRepositories);
    }

    private XDocument LoadXbrlDocument(Stream inputStream)
    {
        ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Started, LoadingXbrlProgressMessage));

        // XDocument.Load reads the whole stream into memory and throws XmlException on malformed
        // XML. The stream is not disposed here.
        var xbrlDocument = XDocument.Load(inputStream);

        ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Completed, LoadingXbrlProgressMessage));

        return xbrlDocument;
    }

    private void CommitDdsChanges(IEnumerable<IDdsRepository> ddsRepositories)
    {
        // ddsRepositories is enumerated once by Count and again by the loop, so it must yield the
        // same repositories both times for the progress total to match.
        var repositoriesCount = ddsRepositories.Count();
        var count = 1;

        foreach (var ddsRepository in ddsRepositories)
        {
            ProgressLogging.LogProgressIfEnabled(
                _logger,
                () => new CountProgress(count++, repositoriesCount, Status.Started, SavingDdsChangesProgressMessage),
                debugOnly: true);

            // Repositories commit one at a time in order, so if one throws, the ones after it are
            // not committed.
            ddsRepository.CommitChanges();
        }

        ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Completed, SavingDdsChangesProgressMessage));
    }
}
