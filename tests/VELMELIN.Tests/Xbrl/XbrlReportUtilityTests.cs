using Autofac;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions;
using VELMELIN.Tests.OldDpm;
using Xunit;

namespace VELMELIN.Tests.Xbrl;

/// <summary>
/// 091 reads an XBRL file's module, date, currency and entity before the import, with the RTK
/// module repository and database of the program's registrations (as 102's XBRLImporterHelper).
/// </summary>
public class XbrlReportUtilityTests : IClassFixture<OldDpmContainerFixture>
{
    private readonly OldDpmContainerFixture _fixture;

    public XbrlReportUtilityTests(OldDpmContainerFixture fixture) => _fixture = fixture;

    private XBRLReportUtility Utility(string path) => new(path, _fixture.Container.Resolve<IModuleRepository>(), _fixture.Database);

    [Fact]
    public void SchemaRefThatNamesNoModuleIsRefused()
    {
        var path = Path.Combine(Path.GetTempPath(), $"velmelin-{Guid.NewGuid():N}.xbrl");
        File.WriteAllText(path, """
            <xbrli:xbrl xmlns:xbrli="http://www.xbrl.org/2003/instance" xmlns:link="http://www.xbrl.org/2003/linkbase" xmlns:xlink="http://www.w3.org/1999/xlink">
              <link:schemaRef xlink:type="simple" xlink:href="http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/other.xsd" />
            </xbrli:xbrl>
            """);
        try
        {
            var exception = Assert.Throws<ModuleNotFoundException>(() => Utility(path).GetModule());
            Assert.Contains("other.xsd", exception.Message);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
