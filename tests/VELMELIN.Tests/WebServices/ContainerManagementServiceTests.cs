/*
 * Drives the container management service through a host that stores two records, for instances
 * 100 and 200, over one shared data container file. Listing is filtered by package. Removal runs
 * in order: the first removal deletes only that instance's rows from the shared file, and the
 * second deletes the file itself, after which neither report can be read.
 */
using Xunit;

namespace VELMELIN.Tests.WebServices;

/// <summary>
/// Container management (053): stored reports listed, read and removed; the data copy two
/// records share is removed with the last of them.
/// </summary>
public class ContainerManagementServiceTests
{
    [Fact]
    public async Task ReportsAreListedReadAndRemoved()
    {
        using var host = new WebServiceHost(100, 200);
        var service = host.Service;

        Assert.Equal(host.IDs, (await service.GetAllReportIDs(WebServiceHost.PackageGUID)).Order());
        // The IDs are filtered by package, so another package sees no reports.
        Assert.Empty(await service.GetAllReportIDs("other-package"));
        var entity = await service.GetReportStorageEntity(host.IDs[0], WebServiceHost.PackageGUID);
        // Both records point at the same data container path.
        Assert.Equal((100, entity.DataContainerPath), (entity.InstanceID, (await service.GetReportStorageEntity(host.IDs[1], WebServiceHost.PackageGUID)).DataContainerPath));
        var report = await service.GetReport(host.IDs[0], WebServiceHost.PackageGUID);
        Assert.Equal(("MOD", "5299000000000000TS01", new DateTime(2023, 12, 31)), (report.Module.Code.ConceptCode, report.Identifier, report.Date));

        await service.RemoveReport(host.IDs[0], WebServiceHost.PackageGUID);
        Assert.Equal([host.IDs[1]], await service.GetAllReportIDs(WebServiceHost.PackageGUID));
        using (var database = await service.GetDatabase(host.IDs[1], WebServiceHost.PackageGUID))
        {
            // The shared copy, opened through the remaining record, no longer holds instance 100.
            Assert.Equal(0L, database.ExecuteScalar<long>("SELECT COUNT(*) FROM dInstance WHERE InstanceID = 100"));
        }
        // The file stays while another record still uses it.
        Assert.True(File.Exists(entity.DataContainerPath));

        await service.RemoveReport(host.IDs[1], WebServiceHost.PackageGUID);
        Assert.Empty(await service.GetAllReportIDs(WebServiceHost.PackageGUID));
        Assert.False(File.Exists(entity.DataContainerPath));
        // Reading a removed record fails with ArgumentOutOfRangeException.
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => service.GetReport(host.IDs[1], WebServiceHost.PackageGUID));
    }
}
