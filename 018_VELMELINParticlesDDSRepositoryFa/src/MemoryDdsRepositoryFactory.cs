using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.DDS.Structure;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.DDS.Repository.Factory
{
    /// <summary>
    /// Default factory for repository instances. Creates an instance of the <see cref="MemoryDdsRepository"/> repository object.
    /// </summary>
    public class MemoryDdsRepositoryFactory : IDdsRepositoryFactory
    {
        #region Variables
        /// <summary>
        /// Logger for <see cref="MemoryDdsRepository"/> instances.
        /// </summary>
        private readonly ILogger _repositoryLogger;

        /// <summary>
        /// Logger class for messages pertaining to this factory.
        /// </summary>
        private readonly ILogger _factoryLogger;
        #endregion

        #region Constructors
        /// <summary>
        /// A new instance of the <see cref="MemoryDdsRepositoryFactory"/> class. 
        /// </summary>
        /// <param name="repositoryLogger">Logging class for <see cref="MemoryDdsRepository"/> instances.</param>
        /// <param name="factoryLogger">Logging class that keeps track of messages from this DDS repository factory.</param>
        public MemoryDdsRepositoryFactory(ILogger<MemoryDdsRepository> repositoryLogger,
            ILogger<MemoryDdsRepositoryFactory> factoryLogger) : this(factoryLogger)
        {
            _repositoryLogger = repositoryLogger;
        }

        /// <summary>
        /// The protected constructor for this object.
        /// </summary>
        /// <param name="factoryLogger">A logger to collect messages from this factory.</param>
        protected MemoryDdsRepositoryFactory(ILogger factoryLogger)
        {
            // The chained public constructor runs this body first, so the factory logger is set
            // before the repository logger. When a subclass calls only this constructor,
            // _repositoryLogger stays null and the default BuildRepository passes that null to
            // every MemoryDdsRepository it creates.
            _factoryLogger = factoryLogger;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets a new repository instance.
        /// </summary>
        /// <param name="report">The report to which this repository belongs.</param>
        /// <param name="ddsStructure">The format structure of data in the repository.</param>
        /// <returns>A brand-new repository.</returns>
        public IDdsRepository GetRepository(IReport report, IDdsStructure ddsStructure)
        {
            // The IsEnabled check skips building the log call's argument array when debug logging
            // is off; report and structure are passed as structured values for the {report} and
            // {structure} placeholders.
            if (_factoryLogger.IsEnabled(LogLevel.Debug)) _factoryLogger.LogDebug("Creating repository for {report} with DDS structure {structure}.", report, ddsStructure);
            // The default build ignores the report and uses only the structure; the report is
            // still passed on so overrides can use it. Nothing is cached, so every call yields a
            // separate store.
            return BuildRepository(report, ddsStructure);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Builds a new repository instance from the given arguments.
        /// </summary>
        /// <param name="report">The report that will use the repository.</param>
        /// <param name="ddsStructure">The format structure of data in the repository.</param>
        /// <returns>A new repository.</returns>
        protected virtual IDdsRepository BuildRepository(IReport report, IDdsStructure ddsStructure) => new MemoryDdsRepository(ddsStructure, _repositoryLogger);
        #endregion
    }
}
