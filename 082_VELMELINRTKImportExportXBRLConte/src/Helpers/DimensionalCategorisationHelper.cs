/*
 * Turns a fact column's dimension-member pairs into explicit context elements, keeping their
 * order. Pairs flagged as default members are skipped, so those dimensions are left out of the
 * context, as ContextHelper does for semi-open columns.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Builder.Helpers
{
    internal class DimensionalCategorisationHelper
    {
        public IEnumerable<ContextElement> GetDimensionalCategorisation(IDDSFactColumn factColumn)
        {
            List<ContextElement> dimCat = new List<ContextElement>();

            foreach (IDimensionMemberPair dimMemberPair in factColumn.DimensionalCategorisation)
            {
                if (!dimMemberPair.IsDefaultMember)
                    dimCat.Add(new ExplicitContext(dimMemberPair.DimensionCode.XBRL, dimMemberPair.MemberCode.XBRL));
            }

            return dimCat;
        }
    }
}
