/*
 * Mutable IReport holding the module, name, entity scheme and identifier, date and currency. Its
 * instance ID is fixed at -1 and cannot be set.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using System;

namespace VELMELIN.Particles.WebAPI.Services.XbrlImportService.XBRLImport
{
    internal sealed class Report : IReport
    {
        public int InstanceID => -1;

        public IModule Module { get; set; }

        public string Name { get; set; }

        public string Scheme { get; set; }

        public string Identifier { get; set; }

        public DateTime Date { get; set; }

        public string Currency { get; set; }        
    }
}
