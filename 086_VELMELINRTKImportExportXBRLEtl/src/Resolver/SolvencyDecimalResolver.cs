/*
 * Chooses the decimals precision for a fact value. Monetary facts in tables whose codes start with
 * the listed prefixes get a fixed 2 and dates get 4. Other monetary facts get a negative precision
 * that grows with magnitude, and everything else gets 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Resolver
{
    public class SolvencyDecimalResolver : IDecimalResolver
    {
        private readonly IEnumerable<string> _filingRulesTables;

        public SolvencyDecimalResolver(IEnumerable<IDDSStructure> ddsStructures)
        {
            var tables = new[]
            {
                "S.06.02",
                "SE.06.02",
                "S.08.01",
                "S.08.02",
                "S.11.01",
                "PFE.06.02",
                "PF.06.02",
            };

            // Because matching is by prefix, sub-table codes under a listed code are included. The
            // fact table names of all matching structures are each kept once.
            var filteredStructures = ddsStructures.Where(x => tables.Any(y => x.TableCode.Code.StartsWith(y)));
            _filingRulesTables = filteredStructures.Select(x => x.FactColumns.Select(y => y.FactTableName)).SelectMany(x => x).Distinct().ToList();
        }

        public int ResolvDecimal(dynamic value, IDDSFactColumn factColumn)
        {
            // This check runs before the date and magnitude rules, so monetary facts in these
            // tables always get two places.
            if (_filingRulesTables.Contains(factColumn.FactTableName) && factColumn.DataType == DataType.MONETARY)
                return 2;

            if (factColumn.DataType == DataType.DATE)
                return 4;

            decimal decodedValue = Convert.ToDecimal(value);
            var absolute = Math.Abs(decodedValue);

            // For example, -2500000 has absolute value 2500000, which falls in the 1000000 to
            // 100000000 band and yields -3, while 999.99 yields -1.
            if (factColumn.DataType == DataType.MONETARY)
            {
                if (absolute >= 0 && absolute < 1000)
                {
                    return -1;
                }

                if (absolute >= 1000 && absolute < 1000000)
                {
                    return -2;
                }

                if (absolute >= 1000000 && absolute < 100000000)
                {
                    return -3;
                }

                if (absolute >= 100000000)
                {
                    return -4;
                }
            }

            return 0;
        }
    }
}
