/*
 * Builds a lookup from each member's numeric DB code to its first label once, then formats member
 * codes with that label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{
    class DTOHelpers
    {
        private Dictionary<int, string> _idLabelMap;

        internal DTOHelpers(IMemberRepository memRepo)
        {
            _idLabelMap = new Dictionary<int, string>();
            foreach (var mem in memRepo.GetAll())
            {
                // Convert.ToInt32 throws if the DB code is not numeric, and Add throws on a
                // duplicate id.
                var id = Convert.ToInt32(mem.ExternalCodes["DB"]);
                var label = mem.Label.Values.First();
                _idLabelMap.Add(id, label);
            }
        }

        internal string ResolveMemberValue(string memXbrlCode, int id)
        {
            // Example: code "x1" with id 5 labelled "Total" gives "x1 (Total)"; an id missing from
            // the map throws KeyNotFoundException.
            return memXbrlCode + " (" + _idLabelMap[id] + ")";
        }
    }
}
