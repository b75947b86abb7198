/*
 * Turns Excel cells into typed values according to a DDS column's data type. Enumeration cells are
 * resolved by taking the first prefix:local token in the text. That token is looked up among all
 * repository members, keeping only those allowed for the column. The member lookup is built on the
 * first enumeration conversion and cached for the converter's lifetime. Conversion failures are
 * logged as warnings and returned as null, like empty cells.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Helpers;
using VELMELIN.Particles.ProgressReporting;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import
{
  public class ValuesConverter : IValuesConverter
  {
    /// <summary>
    /// Finds the first token of the form prefix:local, e.g. "ab_x:12 text" yields "ab_x:12".
    /// </summary>
    private static readonly Regex _xbrlRegex = new Regex(@"[\w\d_.]+:[\w\d_.]+", RegexOptions.Compiled);
    private readonly IMemberRepository _memberRepository;
    /// <summary>
    /// Null until the first enumeration conversion builds it.
    /// </summary>
    private ILookup<string, IMember>? _membersMapping;
    private readonly IDTOHelper _dtoHelper;
    private readonly ILogger _logger;

    public ValuesConverter(IMemberRepository memberRepository, IDTOHelper dtoHelper, ILogger<ValuesConverter> logger)
    {
      _memberRepository = memberRepository;
      _dtoHelper = dtoHelper;
      _membersMapping = null;
      _logger = logger;
    }

    public ILookup<string, IMember> PrepareMembersDict()
    {
      ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Processing, "Preparing value converter."));

      // A lookup, not a dictionary: several members may share one prefix:local key, so callers
      // must filter further.
      return _memberRepository.GetAll().ToLookup(
        x => x.QName.Prefix + ":" + x.QName.LocalName,
        x => x);
    }

    public object? Convert(IXLCell cell, IDdsColumn ddsColumn)
    {
      // Empty cells return null without any warning.
      if (cell.IsEmpty())
      {
        return null;
      }

      try
      {
        // Dates fall back to parsing the cell text with the invariant culture. Integers fall back
        // to Convert.ToInt32 on the double, which rounds to nearest even (2.5 gives 2). A
        // boolean_flag column yields true for any non-empty cell. Unknown types throw, which the
        // catch turns into null.
        return ddsColumn.DataType switch
        {
          DataType.boolean => cell.GetValue<bool>(),
          DataType.date => cell.TryGetValue(out DateTime dateTimeValue) ? dateTimeValue : System.Convert.ToDateTime(cell.Value.GetText(), CultureInfo.InvariantCulture),
          DataType.integer => cell.TryGetValue(out int integerValue) ? integerValue : System.Convert.ToInt32(cell.GetDouble()),
          DataType.@decimal or DataType.monetary or DataType.percentage => cell.GetValue<decimal>(),
          DataType.enumeration => ConvertEnumeration(cell, ddsColumn),
          DataType.@string => cell.GetString(),
          DataType.boolean_flag => true,
          _ => throw new NotImplementedException()
        };
      }
      catch (Exception ex)
      {
        // Every exception, including NotImplementedException, ends as a warning and a null result,
        // so callers cannot tell failure from an empty cell.
        if (_logger.IsEnabled(LogLevel.Warning))
        {
          string cellAddress = cell.Address.ToStringRelative(true);
          string cellValue = cell.Value.ToString() ?? string.Empty;
          _logger.LogWarning(ex, "Value from cell {CellAddress} {CellValue} could not be converted to desired data type ({DataType}).", cellAddress, cellValue, ddsColumn.DataType.ToString().ToLower());
        }

        return null;
      }
    }

    public object? ConvertEnumeration(IXLCell cell, IDdsColumn ddsColumn)
    {
      IMember? importedMember;

      IEnumerable<MemberCode> possibleMemberCodes = ddsColumn switch
      {
        IDdsFactColumn c => _dtoHelper.GetPossibleMembers(c),
        IDdsContextColumn c => _dtoHelper.GetPossibleMembers(c),
        _ => throw new ArgumentException($"Unexpected type of DDS Column: {ddsColumn}")
      };

      // With no match the code is empty, which never equals a key, since every key contains a
      // colon.
      string xbrlMemberCode = _xbrlRegex.Match(cell.GetString()).Value;

      if (_membersMapping == null)
      {
        _membersMapping = PrepareMembersDict();
      }

      // A missing key yields an empty sequence rather than throwing.
      IEnumerable<IMember> dbMembers = _membersMapping[xbrlMemberCode];
      IEnumerable<IMember> dbMembersFiltered = dbMembers.Where(x => possibleMemberCodes.Contains(x.MemberCode));

      // Exactly one allowed member must remain; zero or several matches log a warning and return
      // null.
      if (dbMembersFiltered.Count() == 1 && (importedMember = dbMembersFiltered.Single()) != null)
      {
        return importedMember;
      }
      else
      {
        _logger.LogWarning("Incorrect enumeration value in cell {WorksheetName}!{CellAddress} - cannot be imported.", cell.Worksheet.Name, cell.Address.ToStringRelative());
        return null;
      }
    }
  }
}
