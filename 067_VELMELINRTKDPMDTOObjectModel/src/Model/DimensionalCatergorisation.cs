/*
 * Empty abstract root of the dimensional categorisation types, carrying only the
 * IDimensionalCategorisation interface.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public abstract class DimensionalCatergorisation : IDimensionalCategorisation {
    }
}
