using VELMELIN.Particles.WebAPI.Services.BFTService;
using Xunit;

namespace VELMELIN.Tests.WebServices;

/// <summary>
/// BFT service (052): the flat table of sample report 100, one row per stored value with its
/// table, row, column, unit, decimals, header labels and, for the open table, the line's key.
/// </summary>
public class BFTServiceTests
{
    [Fact]
    public async Task FlatTableHoldsOneRowPerValue()
    {
        using var host = new WebServiceHost(100);
        using var database = await host.Service.GetDatabase(host.IDs[0], WebServiceHost.PackageGUID);
        var report = await host.Service.GetReport(host.IDs[0], WebServiceHost.PackageGUID);

        var rows = (await new BFTService().CreateBFT(database, report)).BFTRows.ToList();

        // The row and column codes get an "r"/"c" prefix before the ordinate's code.
        Assert.Equal(
        [
            ("T_01.01", "rr0010", "cc0010", "1500.25", "EUR"), ("T_01.01", "rr0010", "cc0020", "0.125", "PURE"),
            ("T_01.01", "rr0020", "cc0010", "2500", "EUR"), ("T_02.01", "", "cc0020", "300", "EUR"), ("T_02.01", "", "cc0030", "First basis", "PURE")
        ], rows.Select(x => (x.TableCode, x.RowCode, x.ColumnCode, Convert.ToString(x.Value, System.Globalization.CultureInfo.InvariantCulture), x.Unit)).Order());
        var closed = rows.Single(x => x.RowCode == "rr0020");
        Assert.Equal(("T", "Closed table", "MOD", "Test module", 2023, -2), (closed.TableGroup, closed.TableName, closed.ModuleCode, closed.ModuleLabel, closed.Year, closed.Decimal));
        Assert.Equal(("c0010 - Amount", "r0020 - Second basis", "5299000000000000TS01"), (closed.XLevel[1], closed.YLevel[1], closed.Identifier));
        var line = Assert.Single(rows.Single(x => x.ColumnCode == "cc0020" && x.TableCode == "T_02.01").DimensionConcepts);
        Assert.Equal(("KEY", "Line key", (object)"L1"), (line.Key.Code, line.Key.Label, line.Value));
    }
}
