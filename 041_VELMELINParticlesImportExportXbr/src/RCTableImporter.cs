/*
 * Imports a row- or column-mapped CSV table, where each CSV row becomes one new row of a single
 * DDS repository. Context columns come from the first datapoint mapping and fill the row's key,
 * then each datapoint's CSV column fills its fact columns. The repository is committed once, after
 * all rows.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class RCTableImporter : ITableImporter {
	public RCTableImporter(IDatapointsMapper datapointsMapper, ICsvModelConverter csvModelConverter, IDdsColumnValueHelper ddsColumnValueHelper) {
		_datapointsMapper = datapointsMapper;
		_csvModelConverter = csvModelConverter;
		_ddsColumnValueHelper = ddsColumnValueHelper;
	}

	private readonly IDatapointsMapper _datapointsMapper;
	private readonly ICsvModelConverter _csvModelConverter;
	private readonly IDdsColumnValueHelper _ddsColumnValueHelper;

	public void Import(CsvModel.CsvModel csvModel, Helpers.JsonModels.EBA.TableJson tableJson,
		IEnumerable<DDS.Structure.IDdsStructure> ddsStructures, IReadOnlyDictionary<DDS.Structure.IDdsStructure, IDdsRepository> ddsMapping, 
		IReadOnlyDictionary<string, string> namespaces) {
		IReadOnlyList<IReadOnlyDictionary<string, string>> rows = _csvModelConverter.TransformCsvRows(csvModel);
		IReadOnlyDictionary<string, DatapointMapping> datapointMapping = _datapointsMapper.Map(tableJson, ddsStructures);

		// Context columns are taken from the first mapping only, so context columns listed by
		// other mappings are ignored; an empty mapping makes First throw.
		IReadOnlyDictionary<string, DDS.Structure.IDdsContextColumn> contextColumnMap = datapointMapping.First().Value.ContextColumns;
		// Single throws unless exactly one DDS structure is given.
		var ddsRepository = ddsMapping[ddsStructures.Single()];

		foreach (IReadOnlyDictionary<string, string> csvColumns in rows) {
			IDdsRepositoryRow ddsRow = ddsRepository.CreateNewRow();
			foreach ((string csvColumn, DDS.Structure.IDdsContextColumn ddsColumn) in contextColumnMap)
				ddsRow[ddsColumn] = _ddsColumnValueHelper.ConvertToTypedValue(ddsColumn, csvColumns[csvColumn]);

			// Here the mapping key is used as the name of the CSV column that holds that
			// datapoint's value.
			foreach ((string csvColumn, DatapointMapping mapping) in datapointMapping) {
				foreach (DDS.Structure.IDdsFactColumn factColumn in mapping.FactColumns)
					ddsRow[factColumn] = _ddsColumnValueHelper.ConvertToTypedValue(factColumn, csvColumns[csvColumn]);
			}
		}

		ddsRepository.CommitChanges();
	}
}
