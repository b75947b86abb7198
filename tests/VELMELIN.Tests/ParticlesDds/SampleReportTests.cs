using Autofac;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.InstanceGenerator;
using VELMELIN.Particles.InstanceGenerator.Autofac;
using VELMELIN.Particles.InstanceGenerator.Models;
using VELMELIN.Particles.ReportRepository;
using Xunit;

namespace VELMELIN.Tests.ParticlesDds;

/// <summary>
/// Job P16, generate a sample report, as 123's CreateSampleReportEventHandler runs it: the
/// generator's registrations (131) in a child scope of the database container.
/// </summary>
public class SampleReportTests : IClassFixture<DdsContainerFixture>
{
    private readonly DdsContainerFixture _fixture;

    public SampleReportTests(DdsContainerFixture fixture) => _fixture = fixture;

    [Fact]
    public void SampleReportFillsEveryTableWithValuesOfItsTypes()
    {
        IReport report;
        using (var scope = _fixture.Container.BeginLifetimeScope(cb => cb.AddSampleReportGenerationIntegration()))
        {
            var module = scope.Resolve<IModuleRepository>().GetAll().Single(x => Convert.ToInt32(x.ExternalCodes["DatabaseID"]) == 1);
            // A currency the container does not have (null) falls back to EUR.
            var ranges = new FactRangeConfiguration(new RangeValue(0d, 10d), new RangeValue(0, 10), new RangeValue(0, 1), new RangeValue(new DateOnly(2020, 1, 1), new DateOnly(2021, 1, 1)));
            var input = scope.Resolve<IInputGenerator>().GenerateInput("Sample", module.ModuleCode, new EntityIdentifier("5299000000000000TS09", "http://standards.iso.org/iso/17442"),
                scope.Resolve<ICurrencyRepository>().GetByISOCode("XXX"), ranges, 3, 0);
            report = scope.Resolve<ISampleInstanceGenerator>().GenerateSampleInstance(input);
        }

        var stored = _fixture.Container.Resolve<IReportRepository>().GetReportById(report.InstanceId);
        Assert.Equal(("Sample", "5299000000000000TS09", "EUR"), (stored.Name, stored.Identifier, stored.Currency.ISOCurrencyCode.LocalName));
        Assert.All(_fixture.Container.Resolve<IFilingIndicatorRepository>().GetFilingIndicatorsForReport(stored), x => Assert.True(x.IsReported && x.IsFiled));

        var mapping = _fixture.Container.Resolve<IDdsMappingUtility>().GetDdsMapping(stored).ToDictionary(x => x.Key.Table.TableCode.BusinessCode, x => x.Value);
        // The closed table gets one row: monetary within the decimal range, percentage within its own.
        var closed = mapping["T 01.01"];
        var row = Assert.Single(closed.Rows);
        foreach (var column in closed.DdsStructure.FactColumns)
            Assert.InRange(Convert.ToDouble(row[column]), 0, column.Cell.CellCode.ColumnCodes.Single() == "c0020" ? 1 : 10);

        // The open table gets three lines with distinct keys; the enumeration holds a member of its hierarchy.
        var open = mapping["T 02.01"];
        var key = open.DdsStructure.ContextColumns.Single();
        Assert.Equal(3, open.Rows.Select(x => Assert.IsType<string>(x[key])).Distinct().Count());
        var enumeration = open.DdsStructure.FactColumns.Single(x => x.Cell.CellCode.ColumnCodes.Single() == "c0030");
        Assert.All(open.Rows, x => Assert.Contains(Assert.IsAssignableFrom<IMember>(x[enumeration]).MemberCode.BusinessCode, new[] { "x0", "x1", "x2" }));
    }
}
