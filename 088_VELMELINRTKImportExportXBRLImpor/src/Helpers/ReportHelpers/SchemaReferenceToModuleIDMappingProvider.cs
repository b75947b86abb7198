/*
 * Reads every module row and builds a dictionary from each module's XBRL schema reference to its
 * module id.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers.ReportHelpers
{
    public class SchemaReferenceToModuleIDMappingProvider
    {
        private const string QUERY = @"SELECT m.XBRLSchemaRef,
       m.ModuleID
  FROM mModule m;";

        public Dictionary<string, int> GetMapping(IDatabase database)
        {
            var mapping = new Dictionary<string, int>();

            // The using block disposes the reader even if a read or an Add throws.
            using (var result = database.ExecuteReader(QUERY))
            {
                while (result.Read())
                {
                    // Dictionary.Add throws on a schema reference that appears twice in the rows.
                    mapping.Add(result.GetString(0), result.GetInt32(1));
                }
            }

            return mapping;
        }
    }
}
