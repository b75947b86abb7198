/*
 * Declares one operation: produce the value for a single context column at a given row index,
 * bounded by a fact ranges configuration.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator
{
    public interface IContextValueFactory
    {
        object GetContextValue(IDdsContextColumn contextColumn, int rowIndex, IRangesConfiguration factRangeConfiguration);
    }
}
