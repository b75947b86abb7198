/*
 * Adjusts tables on a given connection and schema. Four Update methods cover axis, label, module
 * and reporting-table tables. Four TryCreate methods cover release, concept-to-release, module
 * JSON schema reference and concept-to-matter-id tables.
 */
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public interface IDatabaseTablePreparer
{
    void UpdateAxisTable(IDbConnection dbConnection, string schema);
    void UpdateLabelTable(IDbConnection dbConnection, string schema);
    void UpdateModulesTable(IDbConnection dbConnection, string schema);
    void UpdateDatabaseTableOfReportingTables(IDbConnection dbConnection, string schema);
    void TryCreateReleaseTable(IDbConnection dbConnection, string schema);
    void TryCreateConceptToReleaseTable(IDbConnection dbConnection, string schema);
    void TryCreateModuleJsonSchemaRefTable(IDbConnection dbConnection, string schema);
    void TryCreateConceptToMatterIdTable(IDbConnection dbConnection, string schema);
}
