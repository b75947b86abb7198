/*
 * Pairs a report with a sequence of fact columns in one immutable record implementing
 * ICurrencyContext.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public sealed record CurrencyContext(IEnumerable<IDdsFactColumn> FactColumns, IReport Report) : ICurrencyContext;
