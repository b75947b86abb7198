/*
 * Describes a stored report: its numeric id, its instance ID, the data, mapping and validation
 * container paths, a validation result container path, and optional paths to JSON, visual Excel,
 * DPL Excel and XBRL results.
 */
using System;

namespace VELMELIN.Particles.WebAPI.Services.Models
{
    public interface IReportStorageEntity
    {
        long ID { get; }

        string DataContainerPath { get; }

        string MappingContainerPath { get; }

        string ValidationContainerPath { get; }

        string ValidationResultContainerPath { get; }

        /// <summary>
        /// One JSON path keeps passed evaluations and the next omits them, matching
        /// ValidateReport's includePassedEvaluations flag.
        /// </summary>
        string? ValidationResultJSONPath { get; }

        string? ValidationResultWithoutPassedEvaluationsJSONPath { get; }

        /// <summary>
        /// Deprecated.
        /// </summary>
        [Obsolete]
        string? ValidationResultExcelPath { get; }

        string? VisualExcelResultPath { get; }

        int InstanceID { get; }

        string? DPLExcelResultPath { get;  }

        string? XBRLResultPath { get; }
    }
}
