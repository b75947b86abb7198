/*
 * Bundles every input for one sample report as read-only properties, in the form that
 * ISampleInstanceGenerator.GenerateSampleInstance accepts.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using System.Collections.Generic;

namespace VELMELIN.Particles.InstanceGenerator.Models
{
    public interface IReportGenerationInput
    {
        ModuleCode ModuleCode { get; }
        string ReportName { get; }
        ICurrency Currency { get; }
        IEntityIdentifier EntityIdentifier { get; }
        double EmptinessProbability { get; }
        /// <summary>
        /// These are the same table-code and count pairs that
        /// IInstanceGeneratorHelper.CreateTableMultiplicator returns and GenerateInstanceData
        /// accepts.
        /// </summary>
        IEnumerable<KeyValuePair<TableCode, int>> TableMultiplicator { get; }
        int OpenTableRows { get; }
        IRangesConfiguration FactRangesConfiguration { get; }
    }
}
