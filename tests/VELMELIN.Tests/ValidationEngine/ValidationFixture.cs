using Autofac;
using Microsoft.Data.Sqlite;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.SqliteBoundFunctions;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Aggregate;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar;
using VELMELIN.Particles.SqliteBoundFunctions.ISIN;
using VELMELIN.Particles.SqliteBoundFunctions.LEI;
using VELMELIN.Particles.Validation.Engine.Helpers;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.ValidationEngine;

/// <summary>
/// The test container opened as the desktop program opens one (the registrations of
/// <see cref="DdsContainerFixture"/>), then what 123's LoadNewContainerEventHandler and
/// LoadValidationsEventHandler do: bind the rule functions on the connection and create the rules
/// repository over it. The validation views are in the container itself (no schema is named).
/// </summary>
public sealed class ValidationFixture : IDisposable
{
    public const string ValidationDatabaseName = "Validation.db";

    private readonly DdsContainerFixture _dds = new();

    public ValidationFixture()
    {
        Validation.BoundFunctionsTests.BindAsTheProgramDoes(_dds.Connection);

        RulesRepository = new ValidationRulesRepository(_dds.Connection, ValidationDatabaseName,
            Container.Resolve<ITableRepository>(), Container.Resolve<IReportRepository>(), new MissingTableHelper());
    }

    public IContainer Container => _dds.Container;

    public IValidationRulesRepository RulesRepository { get; }

    public void Dispose() => _dds.Dispose();
}
