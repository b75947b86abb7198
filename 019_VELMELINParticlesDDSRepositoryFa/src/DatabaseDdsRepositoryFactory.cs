/*
 * Produces database-backed DDS repositories by overriding the repository-building step of the
 * memory-based factory, handing each one the dependencies captured at construction.
 */
#nullable enable
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Repository.Database;
using VELMELIN.Particles.DDS.Repository.Factory;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using SqlKata.Execution;


namespace VELMELIN.Particles.DDS.Repository.Factory.Database;

public sealed class DatabaseDdsRepositoryFactory : MemoryDdsRepositoryFactory
{
	private readonly ILogger<DatabaseDdsRepository> _repositoryLogger;
	private readonly QueryFactory _queryFactory;
	private readonly IDatabaseNamesHelper _databaseNamesHelper;
	private readonly IDataConverter _dataConverter;

	/// <summary>
	/// The factory logger goes to the base class, and the other four dependencies are kept only to
	/// be passed on to repositories.
	/// </summary>
	public DatabaseDdsRepositoryFactory(
		ILogger<DatabaseDdsRepositoryFactory> factoryLogger,
		ILogger<DatabaseDdsRepository> repositoryLogger,
		QueryFactory queryFactory,
		IDatabaseNamesHelper databaseNamesHelper,
		IDataConverter dataConverter)
			: base(factoryLogger)
	{
		_repositoryLogger = repositoryLogger;
		_queryFactory = queryFactory;
		_databaseNamesHelper = databaseNamesHelper;
		_dataConverter = dataConverter;
	}

	/// <summary>
	/// Each call creates a new repository, but every repository built by this factory shares the
	/// same four dependency instances.
	/// </summary>
	protected override IDdsRepository BuildRepository(
		IReport report,
		IDdsStructure ddsStructure)
		=> new DatabaseDdsRepository(
			ddsStructure,
			report,
			_queryFactory,
			_databaseNamesHelper,
			_dataConverter,
			_repositoryLogger);
}
