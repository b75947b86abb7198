/*
 * Copies each business table from mTemplateOrTable into Dim_Table through the dimension base,
 * using the parent template's code as the table group. The self LEFT JOIN keeps tables without a
 * parent. The insert-or-ignore followed by a lookup on group and name returns the existing ID when
 * the pair is already present.
 */
using System.Data;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs
{
    class TableETL : DimensionETLBase<TableETL.Table>
    {
        private const string SELECT_SOURCE_QUERY = "SELECT DISTINCT tt2.TemplateOrTableCode, tt.TemplateOrTableCode, tt.TemplateOrTableLabel FROM mTemplateOrTable tt LEFT JOIN mTemplateOrTable tt2 ON ifnull(tt.ParentTemplateOrTableID, -1) = tt2.TemplateOrTableID WHERE tt.TemplateOrTableType = 'BusinessTable';";
        private const string INSERT_TARGET_QUERY = "INSERT OR IGNORE INTO Dim_Table (Table_Group, Table_Name, Table_Label) VALUES (?,?,?); SELECT ID FROM Dim_Table WHERE Table_Group = ? AND Table_Name = ?;";

        public TableETL() : base(SELECT_SOURCE_QUERY)
        {
        }

        protected override IDbCommand GetInsertCommand(IDatabase targetDatabase, Table value)
        {
            // The five positional placeholders are filled in order, so group and name are passed
            // twice: once for the INSERT and again for the SELECT's WHERE clause.
            return QueryHelper.GetCommand(targetDatabase, INSERT_TARGET_QUERY, value.TableGroup, value.TableName, value.TableLabel, value.TableGroup, value.TableName);
        }

        protected override Table GetValue(IDataReader sourceReader)
        {
            // A table without a parent has a NULL group, which is loaded as an empty group.
            return new Table(sourceReader.IsDBNull(0) ? string.Empty : sourceReader.GetString(0), sourceReader.GetString(1), sourceReader.GetString(2));
        }

        public class Table
        {
            public string TableGroup { get; }

            public string TableName { get; }

            public string TableLabel { get; }

            public Table(string tableGroup, string tableName, string tableLabel)
            {
                TableGroup = tableGroup;
                TableName = tableName;
                TableLabel = tableLabel;
            }

            public override string ToString()
            {
                return TableName;
            }
        }
    }
}
