/*
 * Reads context (axis) values from a worksheet at positions given by a table mapping, and turns
 * each cell into a typed value through ValuesConverter. Sheet-oriented columns give one dictionary
 * keyed by RC code, read from column 2 of their mapped rows. Row- or column-oriented columns give
 * one dictionary per data record, stepping across the sheet from the DATA position. Empty or
 * unconvertible cells are replaced by marker objects, so every RC code still gets an entry.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.PRIVEVIO.ImportExport.VisualExcel.Mapping;
using VELMELIN.Particles.ImportExport.VisualExcel.Import;
using VELMELIN.RTK.Utilities.Enums;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import
{
    internal class VisualExcelHelper
    {
        private ILog _log;

        public VisualExcelHelper()
        {
            _log = LogManager.GetLogger(GetType());
        }
        /// <summary>
        /// Extracts context values for axis, which context header is not supposed to be opened
        /// </summary>
        internal Dictionary<string, dynamic> ExtractSheetContextValues(IDDSStructure structure, IXLWorksheet sheet, TableExcelMapping mapping, ValuesConverter converter)
        {
            var result = new Dictionary<string, dynamic>();

            foreach (var column in structure.ContextColumns.Where(c => c.Orientation == HeaderOrientation.SHEET))
            {
                var rcCode = column.RcCode;
                // Sheets maps each RC code to the row that holds its value, and the value itself
                // is read from column 2.
                var row = mapping.Sheets[rcCode];
                var cell = sheet.Cell(row, 2);

                // Add value to collection
                var semiOpenColumn = column as IDDSSemiOpenContextColumn;
                // Semi-open columns are always converted as enumerations limited to their possible
                // members, whatever their declared data type; other columns use their own data
                // type and no member list.
                var value = semiOpenColumn != null
                    ? converter.Convert(cell, DataType.Enumeration, semiOpenColumn.PossibleMembers)
                    : converter.Convert(cell, column.DataType, null);
                if(value == null)
                {
                    // A NullContextValue marker stands in for an empty or unconvertible cell, so
                    // the key is still present.
                    value = new NullContextValue();
                }
                
                // Add throws if two sheet-oriented columns share an RC code.
                result.Add(rcCode, value);
            }

            return result;
        }

        /// <summary>
        /// Extracts row or column contexts
        /// </summary>
        internal List<Dictionary<string, dynamic>> ExtractRowColumnContextValues(IDDSStructure structure, IXLWorksheet sheet, Dictionary<string, int> mappingCollection, HeaderOrientation orientation, ValuesConverter converter)
        {
            var result = new List<Dictionary<string, dynamic>>();    // collection of axis values when traversing via their identification from mapping

            // When no context column has this orientation, the list holds a single null entry
            // rather than being empty.
            if (!IsOpenOnOrientation(structure, orientation))
            {
                result.Add(null);
                return result;
            }

            var dataAddress = mappingCollection["DATA"];                                  // address of current data to read (for row which is row number, for column which is column number)
            // A record spans DATA to DATAEND; e.g. DATA 5 and DATAEND 7 give step 3, so records
            // start at 5, 8, 11 and so on.
            var step = (mappingCollection["DATAEND"] - mappingCollection["DATA"]) + 1;      // step of iterating
            // The loop runs up to the last used row or column, so a record that starts there is
            // read even if its later cells are empty.
            var bound = orientation == HeaderOrientation.ROW ?
                sheet.LastRowUsed().RowNumber() :
                sheet.LastColumnUsed().ColumnNumber();                
            
            for(int i = dataAddress; i <= bound; i += step)
            {
                var dict = new Dictionary<string, dynamic>();
                foreach (var column in structure.ContextColumns.Where(c => c.Orientation == orientation))
                {
                    var rcCode = column.RcCode;
                    // Each context column's RC code must be a key of the mapping, or the indexer
                    // throws KeyNotFoundException.
                    var axisAddress = mappingCollection[rcCode];

                    var cell = ResolveCell(axisAddress, i, sheet, orientation);

                    // Add value to collection
                    var semiOpenColumn = column as IDDSSemiOpenContextColumn;
                    var value = semiOpenColumn != null
                        ? converter.Convert(cell, DataType.Enumeration, semiOpenColumn.PossibleMembers)
                        : converter.Convert(cell, column.DataType, null);
                    if(value == null)
                    {
                        // An enumeration column with no usable value gets an
                        // EmptyRowColumnSemiOpenContextException instance stored as its value, not
                        // thrown; the test uses the declared data type, not the semi-open cast
                        // above.
                        if (column.DataType == DataType.Enumeration)     // no semiopencontext on cell
                        {
                            // Mandatory semi-open contexts
                            value = new EmptyRowColumnSemiOpenContextException();
                        }
                        else
                        {
                            value = new NullContextValue();
                        }
                    }

                    dict.Add(rcCode, value);
                }
                result.Add(dict);
            }

            return result;
        }

        /// <summary>
        /// Resolves cell according to desired <see cref="HeaderOrientation"/>
        /// </summary>
        private IXLCell ResolveCell(int axisIndex, int dataIndex, IXLWorksheet sheet, HeaderOrientation orientation)
        {
            int row, column;
            // For rows the record index is the row and the mapped axis position is the column; for
            // columns the roles are swapped.
            if (orientation == HeaderOrientation.ROW)
            {
                row = dataIndex;
                column = axisIndex;
            }
            else if (orientation == HeaderOrientation.COLUMN)
            {
                row = axisIndex;
                column = dataIndex;
            }
            else 
            {
                // SHEET and any other orientation are rejected, because they have no record index
                // to pair with.
                throw new ArgumentException("Cannot resolve context cell value for sheet orientation");
            }

            return sheet.Cell(row, column);
        }

        /// <summary>
        /// Determines, whether DR is open (any column) on specified axis
        /// </summary>
        private bool IsOpenOnOrientation(IDDSStructure structure, HeaderOrientation orientation)
        {
            // One context column with the given orientation is enough to treat that axis as open.
            return structure.ContextColumns.Any(c => c.Orientation == orientation);
        }
    }
}
