/*
 * Minimal IReport handed to the report repository to create a new report, carrying only a module
 * and file name; everything else is fixed.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using System;

namespace VELMELIN.Particles.WebAPI.Services.VisualExcelImportService
{
    public class Report : IReport
    {
        public Report(IModule module, string fileName)
        {
            this.Module = module;
            this.Name = fileName;
        }

        /// <summary>
        /// Always -1; the import service reads InstanceID from the repository's returned report,
        /// not from this object.
        /// </summary>
        public int InstanceID => -1;

        public IModule Module { get; }

        public string Name { get; }

        public string Scheme => "dummy schema";

        public string Identifier => "dummy identifier";

        public DateTime Date => DateTime.Now;

        public string Currency => "EUR";
    }
}
