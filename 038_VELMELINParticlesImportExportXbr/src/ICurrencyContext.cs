/*
 * Pairs a set of DDS fact columns with the report they belong to, read-only.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface ICurrencyContext
{
    IEnumerable<IDdsFactColumn> FactColumns { get; }
    IReport Report { get; }
}
