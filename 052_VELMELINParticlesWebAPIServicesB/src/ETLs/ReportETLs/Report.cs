/*
 * Immutable record of one extracted report: its name, period end date, resolved entity identifier
 * and module dimension objects, and the source instance ID.
 */
using System;
using EntityIdentifier = VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs.EntityIdentiferETL.EntityIdentifier;
using Module = VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs.ModuleETL.Module;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs
{
    class Report
    {
        public Report(string reportName, DateTime reportDateTime, EntityIdentifier reportEntityIdentifier, Module reportModule, int instanceID)
        {
            ReportName = reportName;
            ReportDateTime = reportDateTime;
            ReportEntityIdentifier = reportEntityIdentifier;
            ReportModule = reportModule;
            InstanceID = instanceID;
        }

        public string ReportName { get; }
        public DateTime ReportDateTime { get; }
        public EntityIdentifier ReportEntityIdentifier { get; }
        public Module ReportModule { get; }
        public int InstanceID { get; }
        
        /// <summary>
        /// Returning only the name keeps the extractor and loader debug messages short.
        /// </summary>
        public override string ToString()
        {
            return ReportName;
        }
    }
}
