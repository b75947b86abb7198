/*
 * Chooses the unit for a fact: monetary columns take the report currency, and every other data
 * type gets PURE.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.Helpers
{
    internal class UnitResolverHelper
    {
        public string GetUnitForFact(IDDSFactColumn factColumn, string currency)
        {
            if (factColumn.DataType == DataType.MONETARY)
                return currency;

            return "PURE";
        }
    }
}
