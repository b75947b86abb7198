/*
 * Runs the validation rules straight through ReportValidator, without the web service, on an
 * in-memory SQLite database that has the test container attached as [Data] and the validation
 * functions bound. An Autofac container built here resolves the rule repository and the report
 * repository over that same database. The report with instance 100 is validated, and the results
 * come back split into a failed and a passed repository, which the test reads.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Implementation.Repositories;
using VELMELIN.RTK.Validation.Implementation.Validators;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Exp;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Aggregate;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.IntervalArithmetics.Scalar;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI;
using VELMELIN.RTK.Validation.SQLite.BoundFunctions.Matches;
using Xunit;
using VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers;

namespace VELMELIN.Tests.ValidationEngine;

/// <summary>
/// Validation in the web service (094): the rules of 070_validation.sql run on report 100 as 057's
/// ValidationService.ValidateReport runs them, on an IDatabase with the container attached as [Data],
/// the functions 057's DatabaseHelper binds and the repository its container resolves.
/// </summary>
public class WebServiceValidationTests
{
    [Fact]
    public void ReportValidationGivesTheFailingRuleAndThePassingOnes()
    {
        using var testContainer = new TestContainer();
        using var database = new SQLiteDatabase("Data Source=:memory:");
        // The container file goes in as a parameter and is attached under the schema name [Data],
        // so its tables are reached through that prefix on the in-memory connection.
        database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", testContainer.Path);
        new DatabaseHelper().BindValidationFunctions(database);

        var builder = new ContainerBuilder();
        // ExternallyOwned keeps Autofac from disposing the database along with the container; the
        // using declaration above owns it.
        builder.RegisterInstance(database).As<IDatabase>().ExternallyOwned();
        builder.AddDpmDbExtractorIntegration().AddDTOObjectModelIntegration().AddSQLiteReportRepositoryIntegration();
        builder.RegisterType<ValidationRulesRepository>();
        using var container = builder.Build();
        // The two named parameters fill ValidationRulesRepository's constructor arguments by name.
        var rules = container.Resolve<ValidationRulesRepository>(new NamedParameter("validationRuleDatabaseName", "Validation"), new NamedParameter("isTrial", false));
        // Single throws unless exactly one stored report has instance 100.
        var report = container.Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceID == 100);

        var results = new ReportValidator(report.Module.Code.ConceptCode, report.InstanceID, database).GetValidationResults(rules);

        var failed = Assert.Single(results.FailedResultsRepository.GetResults(0).ValidationResults);
        // Worked case: the right side adds 1500.25 and 300 to get 1800.25, which differs from the
        // left side of 2500, so v0002_m fails.
        Assert.Equal(("v0002_m", "2500 = 1500.25 + 300", 2500.0, 1800.25), (failed.ValidationRule.Code, failed.Expression, failed.LeftSide, failed.RightSide));
        Assert.Equal(2, failed.ValidationRule.Tables.Count());
        // Order sorts the codes, so the check does not depend on the order of the results; with
        // the single failure, no rule other than these three appears in either list.
        Assert.Equal(["v0001_m", "v0003_m"], results.PassedResultsRepository.GetResults(0).ValidationResults.Select(x => x.ValidationRule.Code).Order());
        Assert.Equal((ResultType.Fail, ResultType.Pass), (results.FailedResultsRepository.ResultType, results.PassedResultsRepository.ResultType));
    }
}
