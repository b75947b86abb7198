/*
 * Builds the table importer for a mapping type. Each importer gets a datapoint mapper made by the
 * mapper factory for that same type, together with the shared converter and value helper.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using System;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class TableImporterFactory : IFactory<ITableImporter> {
	public TableImporterFactory(IFactory<IDatapointsMapper> datapointMapperFactory, 
		ICsvModelConverter csvModelConverter, ICurrencyDtoQnameMapper currencyDtoQnameMapper,
		IDtoQnameMapper<ICurrencyMember> currencyMemberDtoQnameMapper, IDdsColumnValueHelper ddsColumnValueHelper) {
		_datapointMapperFactory = datapointMapperFactory;
		_csvModelConverter = csvModelConverter;
		_currencyDtoQnameMapper = currencyDtoQnameMapper;
		_currencyMemberDtoQnameMapper = currencyMemberDtoQnameMapper;
		_ddsColumnValueHelper = ddsColumnValueHelper;
	}

	private readonly IFactory<IDatapointsMapper> _datapointMapperFactory;
	private readonly ICsvModelConverter _csvModelConverter;
	private readonly ICurrencyDtoQnameMapper _currencyDtoQnameMapper;
	private readonly IDtoQnameMapper<ICurrencyMember> _currencyMemberDtoQnameMapper;
	private readonly IDdsColumnValueHelper _ddsColumnValueHelper;

	/// <summary>
	/// Row and Column both get an RCTableImporter, and Dimensional gets a DimensionalTableImporter,
	/// which also needs the two currency mappers. Any other value throws ArgumentException. Every
	/// call creates a new importer and a new datapoint mapper.
	/// </summary>
	public ITableImporter CreateObject(TableMappingType mappingType) => mappingType switch
	{
		TableMappingType.Row or TableMappingType.Column => new RCTableImporter(_datapointMapperFactory.CreateObject(mappingType), _csvModelConverter, _ddsColumnValueHelper),
		TableMappingType.Dimensional => new DimensionalTableImporter(_datapointMapperFactory.CreateObject(mappingType), _csvModelConverter, _currencyDtoQnameMapper, _currencyMemberDtoQnameMapper, _ddsColumnValueHelper),
		_ => throw new ArgumentException($"Unknown table mapping type: {mappingType}"),
	};
}
