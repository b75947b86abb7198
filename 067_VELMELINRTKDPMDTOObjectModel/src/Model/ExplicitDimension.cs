/*
 * Internal dimension subclass that only adds the IExplicitDimension interface to Dimension.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    internal class ExplicitDimension : Dimension, IExplicitDimension {
    }
}
