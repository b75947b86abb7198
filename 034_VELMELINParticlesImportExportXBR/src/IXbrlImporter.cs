/*
 * Declares the import entry point, which takes a report, a set of DDS repositories and an input
 * Stream, and returns nothing.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ReportRepository;
using System.Collections.Generic;
using System.IO;

namespace VELMELIN.Particles.ImportExport.XBRL.Import
{
    public interface IXbrlImporter
    {
        void Import(IReport report, IEnumerable<IDdsRepository> ddsRepositories, Stream inputStream);
    }
}
