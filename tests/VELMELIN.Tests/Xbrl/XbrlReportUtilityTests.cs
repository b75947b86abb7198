/*
 * Checks XBRLReportUtility, which reads a module, report date, currency and entity identifier from
 * an XBRL file, over the old-DPM fixture's module repository and database. One file is the XBRL
 * export of the DDS fixture's sample report. The other is a small hand-written instance whose
 * schemaRef names a schema that no module owns.
 */
using Autofac;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions;
using VELMELIN.Tests.OldDpm;
using Xunit;
using VELMELIN.Tests.ParticlesDds;

namespace VELMELIN.Tests.Xbrl;

/// <summary>
/// 091 reads an XBRL file's module, date, currency and entity before the import, with the RTK
/// module repository and database of the program's registrations (as 102's XBRLImporterHelper).
/// </summary>
public class XbrlReportUtilityTests : IClassFixture<OldDpmContainerFixture>, IClassFixture<DdsContainerFixture>
{
    private readonly OldDpmContainerFixture _rtk;
    private readonly DdsContainerFixture _particles;

    public XbrlReportUtilityTests(OldDpmContainerFixture rtk, DdsContainerFixture particles) => (_rtk, _particles) = (rtk, particles);

    /// <summary>
    /// Writes the bytes to a uniquely named temporary file and hands the check a utility over it.
    /// The finally block deletes the file even when an assertion fails.
    /// </summary>
    private void WithFile(byte[] content, Action<XBRLReportUtility> action)
    {
        var path = Path.Combine(Path.GetTempPath(), $"velmelin-{Guid.NewGuid():N}.xbrl");
        File.WriteAllBytes(path, content);
        try
        {
            action(new XBRLReportUtility(path, _rtk.Container.Resolve<IModuleRepository>(), _rtk.Database));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ExportedFileGivesItsModuleDateCurrencyAndEntity() => WithFile(XbrlExportImportTests.ExportSampleReport(_particles), utility =>
    {
        Assert.Equal("MOD", utility.GetModule().Code.ConceptCode);
        Assert.Equal(new DateTime(2023, 12, 31), utility.GetReportDate());
        Assert.Equal("EUR", utility.GetReportCurrency());
        var entity = utility.GetEntityIdentifier();
        // The exported sample's entity comes back with its identifier and the ISO 17442 scheme the
        // export wrote.
        Assert.Equal(("5299000000000000TS01", "http://standards.iso.org/iso/17442"), (entity.Identifier, entity.Scheme));
    });

    [Fact]
    public void SchemaRefThatNamesNoModuleIsRefused() => WithFile("""
        <xbrli:xbrl xmlns:xbrli="http://www.xbrl.org/2003/instance" xmlns:link="http://www.xbrl.org/2003/linkbase" xmlns:xlink="http://www.w3.org/1999/xlink">
          <link:schemaRef xlink:type="simple" xlink:href="http://www.example.com/xbrl/tst/fws/tf/1.0.0/mod/other.xsd" />
        </xbrli:xbrl>
        """u8.ToArray(), utility =>
    {
        // GetModule refuses a schemaRef that matches no module, and its message names the schema
        // file.
        var exception = Assert.Throws<ModuleNotFoundException>(() => utility.GetModule());
        Assert.Contains("other.xsd", exception.Message);
    });
}
