/*
 * Writes the datapoint sheet: the header row first, then sheet rows taken from each DDS repository
 * in turn. Every DDS row with at least one value contributes one sheet row per context column,
 * labelled with its dimension, and one per fact column that holds a value. The shared cells are
 * filled by the common-columns printer, and the index comes from the row-index provider, which is
 * reset for each repository.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public sealed class DatapointListPrinter : IDatapointListPrinter
	{
		private readonly ILabelRepository _labelRepository;
		private readonly ICommonColumnsPrinter _commonColumnsPrinter;
		private readonly IHeadersPrinter _headerPrinter;
		private readonly IRowIndexProvider _rowIndexProvider;

		public DatapointListPrinter(
			ILabelRepository labelRepository,
			ICommonColumnsPrinter commonColumnsPrinter,
			IHeadersPrinter headerPrinter,
			IRowIndexProvider rowIndexProvider)
		{
			_labelRepository = labelRepository;
			_commonColumnsPrinter = commonColumnsPrinter;
			_headerPrinter = headerPrinter;
			_rowIndexProvider = rowIndexProvider;
		}

		public void PrintDatapoints(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories)
		{
			_headerPrinter.PrintHeaders(worksheet);

			PrintData(worksheet, ddsRepositories);
		}


		private void PrintData(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories)
		{
			// This is the next free sheet row; row 1 holds the headers. It runs on across
			// repositories, so sheet rows are never reused. Example: a DDS row with two context
			// columns and three facts, one of them null, writes four rows and moves the counter
			// from 2 to 6.
			var idCounter = 2;

			foreach (var ddsRepository in ddsRepositories)
			{
				_rowIndexProvider.Reset();

				foreach (var ddsRow in ddsRepository.Rows)
				{
					// The index is fetched before the empty-row check, so a DDS row whose values
					// are all null still uses up an index.
					var dataPointIndex = _rowIndexProvider.GetNextIndex(ddsRepository.DdsStructure);

					if (ddsRow.Values.Any(x => x != null))
					{
						foreach (var contextColumn in ddsRepository.DdsStructure.ContextColumns)
						{
							var dimensionCode = default(DimensionCode);

							var openAxis = contextColumn.Axis as IOpenAxis;
							if (openAxis != null)
								dimensionCode = openAxis.TypedCategorisation.TypedDimensionCode;
							else
							{
								var semiopenAxis = contextColumn.Axis as ISemiOpenAxis;
								if (semiopenAxis != null)
									dimensionCode = semiopenAxis.SemiOpenCategorisation.ExplicitDimensionCode;
							}

							var dimension = _labelRepository.GetLabel(dimensionCode, "en", "label");

							_commonColumnsPrinter.PopulateCommonColumns(worksheet, dataPointIndex, idCounter, ddsRepository, ddsRow, contextColumn);

							worksheet.Cell(idCounter, 5).SetValue(dimension);

							idCounter++;
						}

						foreach (var factColumn in ddsRepository.DdsStructure.FactColumns)
						{
							if (ddsRow[factColumn] != null)
							{
								_commonColumnsPrinter.PopulateCommonColumns(worksheet, dataPointIndex, idCounter, ddsRepository, ddsRow, factColumn);

								// Column 8 gets a prefix:localname currency only for
								// multi-currency monetary cells that carry a currency.
								if (factColumn.Cell.IsMultiCurrency && factColumn.DataType == DataType.Monetary)
								{
									var currency = ddsRow.GetCurrency(factColumn);

									if (currency != null)
										worksheet.Cell(idCounter, 8).SetValue($"{currency.ISOCurrencyCode.Prefix}:{currency.ISOCurrencyCode.LocalName}");
								}

								idCounter++;
							}
						}
					}
				}
			}
		}
	}
}
