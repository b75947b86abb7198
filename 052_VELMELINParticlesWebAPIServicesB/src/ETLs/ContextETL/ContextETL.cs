/*
 * Builds, for one row of a DDS structure, a dictionary from each context column's dimension code
 * to its value. Plain context columns pass the row's raw value through. Semi-open columns hold a
 * member ID, which is matched against the column's possible members and replaced by that member's
 * label, read from the source database by a parameterised query on the member code.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ContextETL
{
    internal class ContextETL
    {
        /// <summary>
        /// GetMemberLabel completes this query with a parameter placeholder, so the member code is
        /// never inserted as literal SQL text.
        /// </summary>
        private const string MEMBER_QUERY =
            @"select mm.MemberLabel from mMember mm where mm.MemberCode = ";

        public Dictionary<string, object> GetRowContextMapping(IDatabase sourceDatabase, IDDSRow row, IDDSStructure ddsStructure)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // Add throws if two context columns share a dimension code.
            foreach (IDDSContextColumn contextColumn in ddsStructure.ContextColumns)
            {
                var dimensionCode = contextColumn.DimensionCode.Code;
                var mappingValue = row[contextColumn.ColumnName];
                if (contextColumn is IDDSSemiOpenContextColumn semiOpenColumn)
                {
                    // Single throws unless exactly one possible member has the row's ID, and
                    // Convert.ToInt32 throws if the value cannot be converted.
                    result.Add(dimensionCode, GetMemberLabel(sourceDatabase, semiOpenColumn.PossibleMembers.Single(x => x.ID == System.Convert.ToInt32(mappingValue)).Code));
                }
                else
                {
                    result.Add(dimensionCode, mappingValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the label from the first row read, or an empty string when no member has that
        /// code.
        /// </summary>
        private string GetMemberLabel(IDatabase database, string memberCode)
        {
            using (var command = database.CreateCommand())
            {
                command.CommandText = MEMBER_QUERY + "@memberCode";
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@memberCode";
                parameter.Value = memberCode;
                command.Parameters.Add(parameter);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader["MemberLabel"].ToString();
                    }
                }
            }

            return string.Empty;
        }
    }
}
