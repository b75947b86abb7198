/*
 * Copies each distinct module code and label pair from mModule into Dim_Module through the
 * dimension base, returning a map from Module to its new ID.
 */
using System.Data;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs
{
    class ModuleETL : DimensionETLBase<ModuleETL.Module>
    {
        private const string SOURCE_SELECT_QUERY = "SELECT DISTINCT ModuleCode, ModuleLabel FROM mModule;";
        private const string TARGET_INSERT_QUERY = "INSERT INTO Dim_Module (Module_Code, Module_Label) VALUES (?,?); SELECT last_insert_rowid();";
        public ModuleETL() : base(SOURCE_SELECT_QUERY)
        {
        }

        protected override IDbCommand GetInsertCommand(IDatabase targetDatabase, Module value)
        {
            return QueryHelper.GetCommand(targetDatabase, TARGET_INSERT_QUERY, value.Code, value.Label);
        }

        protected override Module GetValue(IDataReader sourceReader)
        {
            return new Module(sourceReader.GetString(0), sourceReader.GetString(1));
        }

        /// <summary>
        /// Holds the code and label pair read from one source row. ToString shows only the code,
        /// which is what the base's debug log prints. Equality is not overridden, so dictionary
        /// lookups match by instance.
        /// </summary>
        public class Module
        {
            public string Code { get; }

            public string Label { get; }

            public Module(string code, string label)
            {
                Code = code;
                Label = label;
            }

            public override string ToString()
            {
                return Code;
            }
        }
    }
}
