/*
 * Reads every fact of an XBRL instance into a fact provider. It finds the single xbrli:xbrl root
 * and resolves the unit table once through the currency resolver. It then hands each fact element,
 * with that table, to the fact resolver, logging start, per-fact debug progress and completion.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.Particles.ProgressReporting;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XBRL.Import;

public sealed class FactFactory : IFactFactory
{
	private const string ReadingFactsProgressMessage = "Reading facts.";

	private readonly IFactResolver _factResolver;
	private readonly ICurrencyResolver _currencyResolver;
	private readonly ILogger _logger;

	public FactFactory(IFactResolver factResolver, ICurrencyResolver currencyResolver, ILogger<FactFactory> logger)
	{
		_factResolver = factResolver;
		_currencyResolver = currencyResolver;
		_logger = logger;
	}

	public IFactProvider GetFactProvider(XDocument xbrlDocument)
	{
		ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Started, ReadingFactsProgressMessage));

		var result = new FactProvider();
		// Single throws when the document has no xbrl element or more than one.
		var xbrlElement = xbrlDocument.Descendants(XName.Get("xbrl", "http://www.xbrl.org/2003/instance")).Single();
		var currency = _currencyResolver.ResolveCurrencies(xbrlElement);
		// Only direct children of the root that carry contextRef count as facts, and ToList fixes
		// the total used in the progress messages.
		var factElements = xbrlElement.Elements().Where(x => x.Attribute("contextRef") is not null).ToList();
		var count = 1;

		foreach (var fact in factElements)
		{
			// The counter is incremented inside the lambda, so it only advances when the progress
			// object is actually built.
			ProgressLogging.LogProgressIfEnabled(
				_logger,
				() => new CountProgress(count++, factElements.Count, Status.Started, ReadingFactsProgressMessage),
				debugOnly: true);

			result.Add(_factResolver.GetFact(fact, currency));
		}

		ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Completed, ReadingFactsProgressMessage));

		return result;
	}
}
