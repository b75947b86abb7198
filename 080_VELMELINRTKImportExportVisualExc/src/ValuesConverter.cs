/*
 * Turns one ClosedXML cell into a value of the requested data type, and returns null with a logged
 * warning instead of throwing when the cell is empty or cannot be converted. Enumeration cells are
 * matched against a prefix:name code pattern, and that code is translated to an integer member ID
 * through the mapping given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using ClosedXML.Excel;
using log4net;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import
{
    internal class ValuesConverter
    {
        /// <summary>
        /// INPUT: XBRL representations
        /// OUTPUT: int identifications
        /// </summary>
        private Dictionary<string, int> _membersMapping;
        private ILog _log;

        /// <summary>
        /// Finds the first prefix:name token in the cell text, e.g. "ab:C_1" inside "ab:C_1
        /// (label)", so surrounding label text is ignored.
        /// </summary>
        Regex rgx = new Regex("[a-zA-Z0-9_]+:[a-zA-Z0-9_.]+");
        public ValuesConverter(Dictionary<string, int> membersMapping)
        {
            _membersMapping = membersMapping;
            _log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// The result is dynamic, so the caller gets a bool, DateTime, decimal, int, string or
        /// null, depending on dataType.
        /// </summary>
        internal dynamic Convert(IXLCell cell, DataType dataType, IEnumerable<ConceptCode> possibleMembers = null)
        {
            if (cell.IsEmpty())
            {
                return null;
            }

            try
            {
                switch (dataType)
                {
                    case DataType.Bool: return cell.GetBoolean();
                    case DataType.DateTime: return cell.GetDateTime();
                    case DataType.Decimal:
                    case DataType.Monetary:
                    case DataType.Percent: return cell.GetValue<decimal>();
                    case DataType.Integer: return cell.GetValue<int>();
                    case DataType.Enumeration:
                        var xbrl = rgx.Match(cell.GetString()).Value;
                        // A code is accepted only if it is a key of the mapping and also one of
                        // the column's possible members; possibleMembers is read only in this
                        // branch.
                        if (_membersMapping.ContainsKey(xbrl) && possibleMembers.Any(m => m.XBRL == xbrl))
                        {
                            return _membersMapping[xbrl];    // OUTPUT: int value of member
                        }
                        else
                        {
                            _log.Warn($"Incorrect enumeration value in cell {cell.Worksheet.Name}!{cell.Address.ToStringRelative()} - cannot be imported");
                            return null;
                        }
                    case DataType.Text: return cell.GetString();
                    // TrueValue ignores the cell content, so any non-empty cell gives true.
                    case DataType.TrueValue: return true;
                    default: throw new NotSupportedException();
                }
            }
            catch
            {
                // Parse failures and the NotSupportedException for unlisted types all end here, so
                // a bad value reaches the caller as null rather than as an exception.
                _log.Warn($"Value from cell {cell.Address.ToStringRelative(true)} could not be converted to desired data type ({dataType.ToString().ToLower()})");
                return null;
            }
        }
    }
}
