using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

/// <summary>
/// A datapoint's fact columns with the repository whose rows hold their values.
/// </summary>
public sealed record Fact(IEnumerable<IDdsFactColumn> FactColumns, IDdsRepository DdsRepository, IReport Report);
