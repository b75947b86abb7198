/*
 * Reads the header data of one instance from a join of the instance with its module, when the
 * object is built. The data is the entity name, scheme and identifier, the period end and the
 * module's XBRL schema reference, and it is wrapped in a ModuleModel. Only the first row of the
 * result is used.
 */
#region Using Directives

using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model;
using VELMELIN.UniqueIdentifierLibrary;
using System;
using System.Data;

#endregion

namespace VELMELIN.RTK.ImportExport.XBRL.Exporter.Providers
{
    public class ModuleProvider : IModuleProvider
    {
        private const string QUERY = @"SELECT i.EntityName, i.EntityScheme, i.PeriodEndDateOrInstant, i.EntityIdentifier, m.XBRLSchemaRef FROM dInstance i JOIN mModule m ON m.ModuleID = i.ModuleID
WHERE i.InstanceID = ?";
        public ModuleProvider(int instanceID, IDatabase database)
        {
            Module = GetModule(instanceID, database);
        }
        public ModuleModel Module { get; }

        ModuleModel GetModule(int instanceID, IDatabase database)
        {
            using (IDataReader dataReader = database.ExecuteReader(QUERY, new object[] { instanceID }))
            {
                // Read is called once, so only the first row is taken and any later rows are
                // ignored.
                dataReader.Read();
                var entityName = dataReader["EntityName"];
                var entityScheme = dataReader["EntityScheme"];
                var entityIdentifier = dataReader["EntityIdentifier"];
                var periodEndDateOrInstant = dataReader["PeriodEndDateOrInstant"];
                var schema = dataReader["XBRLSchemaRef"];
                // The module's schema reference becomes the first ModuleModel argument, held here
                // as the namespace URL, and a NULL reference gives null.
                string namespaceURL = schema is DBNull ? null : schema.ToString();

                // Each NULL column becomes null, and the period becomes a nullable DateTime so
                // that a missing date stays null instead of a default date.
                return new ModuleModel(namespaceURL,
                    periodEndDateOrInstant is DBNull ? null : (DateTime?)Convert.ToDateTime(periodEndDateOrInstant),
                    entityName is DBNull ? null : entityName.ToString(),
                    entityScheme is DBNull ? null : entityScheme.ToString(),
                    entityIdentifier is DBNull ? null : entityIdentifier.ToString());
            }
        }
    }
}
