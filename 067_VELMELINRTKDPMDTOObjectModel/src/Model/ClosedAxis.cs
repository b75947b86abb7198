/*
 * Axis that also exposes a sequence of explicit dimensional categorisations, settable only within
 * this assembly.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using System.Collections.Generic;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class ClosedAxis : Axis, IClosedAxis {
        public IEnumerable<IExplicitDimensionalCategorisation> DimensionalCategorisations { get; internal set; }
    }
}
