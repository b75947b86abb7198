using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.WebAPI.Services.BFTService;
using VELMELIN.Particles.WebAPI.Services.ContainerManagementService;
using VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportDTOs;
using VELMELIN.Particles.WebAPI.Services.Managers;
using VELMELIN.Particles.WebAPI.Services.ValidationExcelExportService;
using VELMELIN.Particles.WebAPI.Services.ValidationService;
using VELMELIN.Particles.WebAPI.Services.ValidationService.Decorators;
using VELMELIN.Particles.WebAPI.Services.XbrlImportService;
using VELMELIN.RTK.ReportRepository;

// Calls each web service in the build as a web host would:
//   WebServicesExample <container.db | folder of .sql files> [report.xbrl]
// A folder of .sql files (e.g. tests/data) is first built into a container, applied in file-name order.
if (args.Length == 0)
{
    Console.WriteLine("usage: WebServicesExample <container.db | folder of .sql files> [report.xbrl]");
    return 1;
}

const string packageGUID = "example";
var work = Directory.CreateTempSubdirectory("velmelin-web-").FullName;
var containerPath = Directory.Exists(args[0]) ? BuildContainer(args[0], work) : args[0];
var databaseManager = new UnencryptedDatabaseManager();
var configuration = new AutofacRepositoryConfiguration();

// Container management (053): a record per report of the container (they share one copy of it),
// then list them.
List<int> instanceIDs;
using (var database = databaseManager.GetDatabase(containerPath, JournalMode.WAL))
using (var container = configuration.GetContainer(database))
{
    instanceIDs = container.Resolve<IReportRepository>().GetAllReports().Select(x => x.InstanceID).ToList();
}
using var storage = new ReportStorageManager(work, work);
var ids = storage.Create(instanceIDs.Count, containerPath, containerPath, containerPath, -1, packageGUID).Select(x => x.ID).ToList();
for (var i = 0; i < ids.Count; i++)
{
    storage.UpdateInstanceID(ids[i], packageGUID, instanceIDs[i]);
}
var management = new ContainerManagementService(storage, databaseManager, configuration);
Console.WriteLine($"Stored reports: {string.Join(", ", await management.GetAllReportIDs(packageGUID))}");

foreach (var id in ids)
{
    var report = await management.GetReport(id, packageGUID);
    var entity = await management.GetReportStorageEntity(id, packageGUID);
    Console.WriteLine($"Report {id}: instance {report.InstanceID}, module {report.Module.Code.ConceptCode}, {report.Identifier}, {report.Date:yyyy-MM-dd}");

    // BFT service (052): the flat table. CreateBFT disposes the database it is given, so the calls
    // below open the report's database again, as a web host does per call.
    var bft = await new BFTService().CreateBFT(await management.GetDatabase(id, packageGUID), report);
    foreach (var row in bft.BFTRows)
    {
        Console.WriteLine($"  BFT {row.TableCode} {row.RowCode} {row.ColumnCode} {string.Join(" ", row.DimensionConcepts.Select(x => $"{x.Key.Code}={x.Value}"))} = {row.Value} {row.Unit}");
    }
    using var database = await management.GetDatabase(id, packageGUID);

    // Validation (057): the rules, and the report validated into its result file (cached, zipped
    // beside it).
    var validation = new ValidationService();
    Console.WriteLine($"  Rules: {string.Join(", ", (await validation.GetValidationRules(database)).Select(x => x.Code))}");
    var decorator = new CompressionDecorator();
    var results = (await validation.ValidateReport(database, report, entity.ValidationResultJSONPath, true, decorator)).ToList();
    foreach (var result in results)
    {
        Console.WriteLine($"  {(result.Result ? "passed" : "FAILED")} {result.Code}: {result.Expression}");
    }
    Console.WriteLine($"  Results: {entity.ValidationResultJSONPath} ({decorator.CompressedFilePath})");

    // Validation Excel export (056): the results to Excel.
    var excelPath = Path.Combine(work, $"{id}_validation.xlsx");
    using (var excel = await new ValidationExcelExportService().ExportValidationResultToExcel(results))
    using (var file = File.Create(excelPath))
    {
        await excel.CopyToAsync(file);
    }
    Console.WriteLine($"  Excel: {excelPath}");
}

// XBRL import (061): the entity of an XBRL file. (Its import, AddReport, needs an importer
// configuration; the one the code has (ImporterAutofacConfiguration, over 081) is not in the
// build, so none is given.)
if (args.Length > 1)
{
    var (scheme, identifier) = await new XbrlImportService(storage, databaseManager, new VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport.ImportHelper(), null).GetEntityIdentifier(args[1]);
    Console.WriteLine($"Entity of {args[1]}: {scheme} {identifier}");
}

// Container management (053): remove the first report (from the stored copy and the storage).
await management.RemoveReport(ids[0], packageGUID);
Console.WriteLine($"Removed {ids[0]}; stored reports: {string.Join(", ", await management.GetAllReportIDs(packageGUID))}");
Console.WriteLine($"Files are in {work}");
return 0;

static string BuildContainer(string sqlFolder, string work)
{
    var path = Path.Combine(work, "container.db");
    using var database = new SQLiteDatabase($"Data Source={path};Version=3;");
    foreach (var script in Directory.GetFiles(sqlFolder, "*.sql").OrderBy(Path.GetFileName, StringComparer.Ordinal))
    {
        database.ExecuteNonQuery(File.ReadAllText(script));
    }
    return path;
}

/// <summary>
/// 053's DatabaseManager opens containers with the container key of 093 BaseInfo, which is not in
/// this code; an unencrypted container needs no key, so it is attached here without one, as [Data],
/// as the tests do (a container built from tests/data holds its mapping and validation tables itself).
/// </summary>
internal sealed class UnencryptedDatabaseManager : IDatabaseManager
{
    public IDatabase GetDatabase(string dataContainerPath, JournalMode journalMode, string mappingContainerPath = null, string validationContainerPath = null)
    {
        // A named file that is missing is refused as 053 refuses it, before SQLite creates it empty.
        if (!File.Exists(dataContainerPath))
        {
            throw new ArgumentException("File " + dataContainerPath + " does not exists.");
        }
        var database = new SQLiteDatabase("Data Source=:memory:;Version=3;");
        database.ExecuteNonQuery("ATTACH DATABASE ? AS [Data]", dataContainerPath);
        return database;
    }
}
