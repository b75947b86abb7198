using VELMELIN.Particles.WebAPI.Services.XbrlImportService;
using Xunit;

namespace VELMELIN.Tests.WebServices;

/// <summary>
/// XBRL import (061): the entity of an XBRL file, read without storing it, comes back as the
/// interface declares it: (scheme, identifier).
/// </summary>
public class XbrlImportServiceTests
{
    [Fact]
    public async Task EntityIdentifierComesAsSchemeThenIdentifier()
    {
        var file = Path.Combine(Path.GetTempPath(), $"velmelin-{Guid.NewGuid():N}.xbrl");
        File.WriteAllText(file, """
            <xbrli:xbrl xmlns:xbrli="http://www.xbrl.org/2003/instance">
              <xbrli:context id="c"><xbrli:entity><xbrli:identifier scheme="http://standards.iso.org/iso/17442">5299000000000000TS01</xbrli:identifier></xbrli:entity></xbrli:context>
            </xbrli:xbrl>
            """);
        try
        {
            var (scheme, identifier) = await new XbrlImportService(null, null, null, null).GetEntityIdentifier(file);

            Assert.Equal(("http://standards.iso.org/iso/17442", "5299000000000000TS01"), (scheme, identifier));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
