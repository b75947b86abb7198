/*
 * Converts a CSV cell's text into the typed value a DDS column expects, with the conversion chosen
 * by the column's data type. Member-typed cells are resolved through the QName mapping helper and
 * the member repository.
 */
using System.Globalization;
using VELMELIN.Commons;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class DdsColumnValueHelper : IDdsColumnValueHelper
{
    private readonly IQNameMappingHelper _qNameMappingHelper;
    private readonly IMemberRepository _memberRepository;
    public DdsColumnValueHelper(IQNameMappingHelper qNameMappingHelper, IMemberRepository memberRepository)
    {
        _qNameMappingHelper = qNameMappingHelper;
        _memberRepository = memberRepository;
    }

    public object? ConvertToTypedValue(IDdsColumn ddsColumn, string? csvValue) {
		// A null or empty cell yields null for every data type, before any parsing is tried.
		if (string.IsNullOrEmpty(csvValue)) return null;
		switch (ddsColumn.DataType) {
			case DataType.Boolean:
			case DataType.True:
				return bool.Parse(csvValue);
			case DataType.Date:
				return DateOnly.ParseExact(csvValue, "yyyy-MM-dd").ToDateTime(TimeOnly.MinValue);
			case DataType.Decimal:
			case DataType.Monetary:
			case DataType.Percentage:
				// Text from the first 'd' onward is dropped before parsing, so "12.5d2" parses as
				// 12.5.
				return decimal.Parse(csvValue.Split('d')[0], NumberStyles.Any, Constants.DecimalNumberFormatInfo);
			case DataType.Integer:
				return int.Parse(csvValue.Split('d')[0]);
			case DataType.IntegerOrString:
			case DataType.String:
				return csvValue;
			case DataType.Member:
				// Text such as "p:x" splits on ':' into prefix "p" and name "x"; the QName gets an
				// empty namespace, and text with no colon makes the second index throw.
				var qnameComponents = csvValue.Split(':');
				var memberQName = new QName(string.Empty, qnameComponents[0], qnameComponents[1]);

				return _memberRepository.GetByCode(_qNameMappingHelper.GetMemberCode(memberQName));
			default:
				throw new ArgumentException($"Unknown data type: {ddsColumn.DataType}");
		}
	}
}
