/*
 * A CSV table: one header row plus a sequence of data rows.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;

public record CsvModel(CsvRow Header, IEnumerable<CsvRow> Rows);
