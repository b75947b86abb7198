/*
 * Turns the rows of the DDS repositories into XBRL contexts and facts. For each row with at least
 * one non-null value, context elements are resolved from the context columns. For each fact
 * column, these are combined with that column's own elements into a Context. The context name is
 * fetched with a dry run first, so the fact can refer to it. The fact and its context are stored
 * only when the fact resolver returns a fact, so contexts used by no fact are never registered.
 * The returned providers are those held by the injected factories.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable
namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public sealed class Etl : IEtl
    {
        private readonly IContextFactory _contextFactory;
        private readonly IFactFactory _factFactory;
        private readonly IHashCodeUtility _hashCodeUtility;
        private readonly IContextResolver _contextResolver;
        private readonly IFactResolver _factResolver;
        private readonly ILogger _logger;

        public Etl(
            IContextFactory contextFactory,
            IFactFactory factFactory,
            IHashCodeUtility hashCodeUtility,
            IContextResolver contextResolver,
            IFactResolver factResolver,
            ILogger<Etl> logger)
        {
            _contextFactory = contextFactory;
            _factFactory = factFactory;
            _hashCodeUtility = hashCodeUtility;
            _contextResolver = contextResolver;
            _factResolver = factResolver;
            _logger = logger;
        }

        public (IContextProvider, IFactProvider) Perform(
            IEnumerable<IDdsRepository> repositories,
            IReport report)
        {
            // A double, so the division gives a fraction: with 3 repositories the reported values
            // are 1/3, 2/3 and 1. It is incremented only when the progress lambda actually runs.
            double i = 1;

            foreach (var repository in repositories)
            {
                ProgressReporting.ProgressLogging.LogProgressIfEnabled(_logger, () =>
                {
                    double elementCount = i++;
                    return new ProgressReporting.PercentageProgress(
                        elementCount / repositories.Count(),
                        ProgressReporting.Status.Started,
                        "Preparing data for export.");
                });

                // Rows whose values are all null produce no contexts or facts.
                foreach (var row in repository.Rows.Where(x => x.Values.Any(y => y is not null)))
                {
                    // Context columns that resolve to null are dropped, and Cast narrows the rest
                    // to non-null ContextElement.
                    var rowContexts = repository.DdsStructure.ContextColumns
                        .Select(x => _contextResolver.ResolveContext(x, row))
                        .Where(x => x is not null)
                        .Cast<ContextElement>()
                        .ToList();

                    foreach (var factColumn in repository.DdsStructure.FactColumns)
                    {
                        var factContext = _contextResolver.ResolveContext(factColumn);
                        var context = new Context(rowContexts.Concat(factContext), _hashCodeUtility);

                        // The dry run neither stores the context nor advances the counter. The
                        // AddContext call below then returns this same name, because nothing is
                        // added in between.
                        var contextName = _contextFactory.AddContextDryRun(context);
                        var fact = _factResolver.ResolveFact(factColumn, row, contextName, report);

                        // This if means that we do not add empty facts
                        if (fact is not null)
                        {
                            _factFactory.AddFact(fact);
                            // Runs after AddFact. A context whose UID already exists is not added
                            // again, and its existing name is kept.
                            _contextFactory.AddContext(context);
                        }
                    }
                }
            }

            return (_contextFactory.ContextProvider, _factFactory.FactProvider);
        }
    }
}
