/*
 * Registers the row, column and sheet code of every fact column of one table structure in
 * Dim_RCCode and returns a map from each code triple to its target ID. Unlike the dimension base,
 * it reads its input from the structure rather than from a source query. It uses insert-or-ignore
 * followed by a lookup, so calling it again for the same structure returns the existing IDs
 * instead of creating new rows.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Model;
using log4net;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs
{
    class RCCodeETL
    {
        private readonly ILog _logger;
        /// <summary>
        /// Each named parameter appears in both statements. The INSERT is skipped when the triple
        /// already exists, and the SELECT returns the ID either way.
        /// </summary>
        private const string INSERT_TARGET_QUERY = "INSERT OR IGNORE INTO Dim_RCCode ( Row_Code, Column_Code, Page_Code ) VALUES ( @row, @column, @page ); SELECT ID FROM Dim_RCCode WHERE Row_Code = @row AND Column_Code = @column AND Page_Code = @page;";

        public RCCodeETL()
        {
            _logger = LogManager.GetLogger(GetType());
        }

        public IReadOnlyDictionary<RCCode, int> Execute(IDDSStructure ddsStructure, IDatabase targetDatabase)
        {
            var result = new Dictionary<RCCode, int>();
            foreach (var factColumn in ddsStructure.FactColumns)
            {
                var rcCode = GetRCCode(factColumn);
                var id = GetRCCodeID(rcCode, targetDatabase);

                // Each fact column yields a new RCCode instance, and RCCode keys compare by
                // reference, so Add does not reject two columns that share the same codes.
                result.Add(rcCode, id);
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug($"New ETL result element with ID {id}: {rcCode}");
                }
            }

            return result;
        }

        private RCCode GetRCCode(IDDSFactColumn factColumn)
        {
            return new RCCode(factColumn.DDSRCCode.RowCode, factColumn.DDSRCCode.ColumnCode, factColumn.DDSRCCode.SheetCode);
        }

        private int GetRCCodeID(RCCode rcCode, IDatabase targetDatabase)
        {
            // Prefixes a non-empty code, so row 0010 is stored as r0010, while an empty code stays
            // empty rather than becoming a bare prefix.
            string AppendIfNotEmpty(string prefix, string value)
            {
                return !string.IsNullOrEmpty(value) ? prefix + value : string.Empty;
            }

            using (IDbCommand cmd = targetDatabase.CreateCommand())
            {
                cmd.CommandText = INSERT_TARGET_QUERY;
                // Null codes are turned into empty strings first, so the stored and matched value
                // is never NULL. The map's keys keep the raw, unprefixed codes.
                cmd.Parameters.Add(GetParameter(cmd, "row", AppendIfNotEmpty("r", rcCode.RowCode ?? "")));
                cmd.Parameters.Add(GetParameter(cmd, "column", AppendIfNotEmpty("c", rcCode.ColumnCode ?? "")));
                cmd.Parameters.Add(GetParameter(cmd, "page", AppendIfNotEmpty("s", rcCode.PageCode ?? "")));

                using (IDataReader reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    return reader.GetInt32(0);
                }
            }
        }

        private IDbDataParameter GetParameter(IDbCommand command, string name, string value)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;

            return parameter;
        }

        public class RCCode
        {
            public string RowCode { get; }

            public string ColumnCode { get; }

            public string PageCode { get; }

            public RCCode(string rowCode, string columnCode, string pageCode)
            {
                RowCode = rowCode;
                ColumnCode = columnCode;
                PageCode = pageCode;
            }

            public override string ToString()
            {
                return $"Y:{RowCode} X:{ColumnCode} Z:{PageCode}";
            }
        }
    }
}
