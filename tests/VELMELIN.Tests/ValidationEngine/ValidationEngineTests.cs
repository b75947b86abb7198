using System.Data;
using Autofac;
using Microsoft.Extensions.Logging;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.Particles.Validation.Engine.Validators;
using Xunit;

namespace VELMELIN.Tests.ValidationEngine;

/// <summary>
/// Validation in the desktop program (050): the rules of 070_validation.sql run on report 100 as
/// 123's ValidateReportEventHandler runs them, and their results are read as the results grid and
/// the export read them.
/// </summary>
public class ValidationEngineTests : IClassFixture<ValidationFixture>
{
    private readonly ValidationFixture _fixture;

    public ValidationEngineTests(ValidationFixture fixture) => _fixture = fixture;

    private T Resolve<T>() => _fixture.Container.Resolve<T>();

    private IReport SampleReport => Resolve<IReportRepository>().GetAllReports().Single(x => x.InstanceId == 100);

    private IValidationResultsRepository ValidateReport(IReport report) =>
        new ReportValidator(report, Resolve<IDbConnection>(), Resolve<ILogger<ReportValidator>>()).GetValidationResults(_fixture.RulesRepository);

    private static List<IValidationResult> All(IResultRepository repository) =>
        Enumerable.Range(0, repository.GetResults(0).PageCount).SelectMany(page => repository.GetResults(page).ValidationResults).ToList();

    [Fact]
    public void ReportValidationGivesTheFailingRuleAndThePassingOnes()
    {
        // v0004_m runs too: its SQL fails, and it is logged and skipped.
        Assert.Contains("v0004_m", _fixture.RulesRepository.GetValidationRules(SampleReport).Select(x => x.Code));
        var results = ValidateReport(SampleReport);

        var failed = Assert.Single(All(results.FailedResultsRepository));
        Assert.Equal(("v0002_m", "2500 = 1500.25 + 300"), (failed.ValidationRule.Code, failed.Expression));
        Assert.Equal((2500.0, 1800.25), (failed.LeftSide, failed.RightSide));
        Assert.Equal((100, 1), (failed.InstanceID, failed.EvaluationIndex));
        Assert.Equal("The second row must equal the first plus the lines of T 02.01.", failed.ValidationRule.ErrorMessage);
        Assert.Equal(["T 01.01", "T 02.01"], failed.ValidationRule.Tables.Select(x => x.TableCode.BusinessCode).Order());

        var passed = All(results.PassedResultsRepository).ToDictionary(x => x.ValidationRule.Code);
        Assert.Equal(["v0001_m", "v0003_m"], passed.Keys.Order());
        Assert.Equal("{t:T 02.01, x:c0010}=\"L1\"", passed["v0003_m"].Context);
        Assert.Equal("Warning", passed["v0003_m"].ValidationRule.Severity);
        Assert.Equal(ResultType.Failed, results.FailedResultsRepository.ResultType);
    }

    [Fact]
    public void RuleWithAPrerequisiteIsLeftOutForAReportWhoseTableIsNotFiled()
    {
        var report = new DraftReport(SampleReport.Module, "Unfiled", SampleReport.Scheme, "5299000000000000TS03", new DateTime(2024, 12, 31), SampleReport.Currency);
        Resolve<IReportRepository>().CreateNewReport(report);
        try
        {
            var results = ValidateReport(report);
            Assert.Equal(["v0001_m", "v0002_m", "v0004_m"], _fixture.RulesRepository.GetValidationRules(report).Select(x => x.Code).Order());
            Assert.False(results.FailedResultsRepository.HasResults || results.PassedResultsRepository.HasResults);
        }
        finally
        {
            var reports = Resolve<IReportRepository>();
            reports.DeleteReport(reports.GetReportById(report.InstanceId));
        }
    }

    [Fact]
    public void TableValidationKeepsToTheTableAndLeavesTheReportResults()
    {
        var reportResults = ValidateReport(SampleReport);
        var tableCode = Resolve<ITableRepository>().GetAll().Single(x => x.TableCode.BusinessCode == "T 01.01").TableCode;

        var results = new TableValidator(SampleReport, tableCode, Resolve<IDbConnection>(), Resolve<ILogger<TableValidator>>())
            .GetValidationResults(_fixture.RulesRepository);

        Assert.Equal("v0002_m", Assert.Single(All(results.FailedResultsRepository)).ValidationRule.Code);
        Assert.Equal("v0001_m", Assert.Single(All(results.PassedResultsRepository)).ValidationRule.Code);
        Assert.Equal(2, All(reportResults.PassedResultsRepository).Count);
    }

    [Fact]
    public void DisabledRuleIsSkippedUntilEnabledAgain()
    {
        var rules = _fixture.RulesRepository;
        var rule = rules.GetValidationRules().Single(x => x.Code == "v0002_m");
        try
        {
            var disabled = rules.UpdateIsEnabled(rule, false);
            Assert.False(disabled.IsEnabled);
            Assert.True(disabled.DefaultIsEnabled);
            Assert.False(rules.GetValidationRules().Single(x => x.Code == "v0002_m").IsEnabled);
            Assert.False(ValidateReport(SampleReport).FailedResultsRepository.HasResults);
        }
        finally
        {
            rules.UpdateIsEnabled(rule, true);
        }
        Assert.True(ValidateReport(SampleReport).FailedResultsRepository.HasResults);
    }

    [Fact]
    public void ResultsArePagedAndFiltered()
    {
        var passed = ValidateReport(SampleReport).PassedResultsRepository;

        var page = passed.GetResults(0);
        Assert.Equal((0, 1, 2), (page.PageNumber, page.PageCount, page.ValidationResults.Count()));
        Assert.Empty(passed.GetResults(1).ValidationResults);

        // The filter searches the stored columns and the rule's error message.
        Assert.Equal("v0003_m", Assert.Single(passed.FilterResults("L1", 0).ValidationResults).ValidationRule.Code);
        Assert.Equal("v0001_m", Assert.Single(passed.FilterResults("not be less", 0).ValidationResults).ValidationRule.Code);
        Assert.Equal(0, passed.FilterResults("nothing like this", 0).PageCount);
    }
}
