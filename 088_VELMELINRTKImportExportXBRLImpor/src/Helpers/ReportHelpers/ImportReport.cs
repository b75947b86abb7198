/*
 * Holds the identifying data of one imported report: module, name, scheme, identifier, date and
 * currency. All values are fixed at construction.
 */
using System;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers.ReportHelpers
{
    internal class ImportReport : IReport
    {
        public ImportReport(IModule module, string name, string scheme, string identifier, DateTime date, string currency)
        {
            // Set to -1 for every instance, because the constructor takes no instance id.
            InstanceID = -1;
            Module = module;
            Name = name;
            Scheme = scheme;
            Identifier = identifier;
            Date = date;
            Currency = currency;
        }

        public int InstanceID { get; }

        public IModule Module { get; }

        public string Name { get; }

        public string Scheme { get; }

        public string Identifier { get; }

        public DateTime Date { get; }

        public string Currency { get; }
    }
}
