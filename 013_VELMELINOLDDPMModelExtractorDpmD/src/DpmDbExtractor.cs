using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Extractors;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Queries;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb
{
    /// <summary>
    /// Reads the whole DPM model of a container database into one DataModelContainer. Each
    /// extractor looks up what the ones before it put into the container, so they run in a fixed
    /// order: owners, domains, the metric domain, dimensions, frameworks with their taxonomies,
    /// table groups and tables, modules, axes and last the shaded cells.
    /// </summary>
    public class DpmDbExtractor
    {
        private readonly IDatabase _database;

        public DpmDbExtractor(IDatabase database)
        {
            _database = database;
        }

        public DataModelContainer Extract()
        {
            IQuerySet queries = new SQLiteEiopaQueries();
            IDatabaseVersionHelper versionHelper = new DatabaseVersionHelper();
            ModelDependencies dependencies = new ModelDependencies(_database, queries, versionHelper);
            DataModelContainer container = new DataModelContainer();

            container.Dictionary.Owners = new OwnerExtractor(_database, container, queries, dependencies).Extract().ToList();

            var domains = new DomainExtractor(_database, container, queries, dependencies).Extract().ToList();
            container.Dictionary.ExplicitDomains = domains.OfType<ExplicitDomain>().ToList();
            container.Dictionary.TypedDomains = domains.OfType<ITypedDomain>().ToList();
            container.Dictionary.MetricDomain = new MetricDomainExtractor(_database, container, queries, dependencies, versionHelper).Extract().FirstOrDefault();
            container.Dictionary.Dimensions = new DimensionExtractor(_database, container, queries, dependencies, versionHelper).Extract().ToList();

            container.ReportingRequirements.Frameworks = new FrameworkTaxExtractor(_database, container, queries, dependencies, versionHelper).Extract().ToList();

            // The extractors below fill the taxonomies and tables in place and return null.
            new EIOPATableGroupExtractor(_database, container, queries, EIOPATableGroupExtractor.TableDeterminator.LEAF, dependencies, versionHelper).Extract();
            new EIOPAModuleExtractor(_database, container, queries, dependencies).Extract();
            new EIOPAAxisExtractor(_database, container, queries, EIOPAAxisExtractor.MetricSource.MD, dependencies, new AxesQueryHelper(queries, _database), versionHelper).Extract();
            new ShadedCellExtractor(_database, container, queries, dependencies).Extract();

            return container;
        }
    }
}
