/*
 * Holds the integer and string constants that fix the spreadsheet layout for a datapoint list:
 * column positions on the datapoint sheet, the two worksheet names, and the row and column
 * positions of report properties. Every holder class is abstract with a protected constructor, so
 * its constants are reached through the nested type name, for example
 * ExcelConst.Columns.Numbers.Value, which is 7.
 */
using System;

namespace VELMELIN.RTK.ImportExport.DatapointList
{
    public abstract class ExcelConst
    {
        protected ExcelConst() { }

        public abstract class Columns
        {
            protected Columns() { }
            
            public abstract class Numbers
            {
                /// <summary>
                /// Positions run from 1 to 8 with no gaps or duplicates, so each name maps to a
                /// distinct column.
                /// </summary>
                public const Int32 Table = 1,
                                   Row = 2,
                                   Column = 3,
                                   Sheet = 4,
                                   Dimension = 5,
                                   Index = 6,
                                   Value = 7,
                                   Currency = 8;

                protected Numbers() { }
            }
        }

        public abstract class Worksheets
        {
            public const string DATAPOINTS = "Datapoint";
            public const string PROPERTIES = "Properties";
            protected Worksheets() { }
        }

        public abstract class ReportProperies
        {
            protected ReportProperies() { }

            public abstract class Columns
            {
                /// <summary>
                /// The properties sheet uses two columns: the label in column 1 and its value in
                /// column 2.
                /// </summary>
                public const int Header = 1,
                                 Value = 2;

                protected Columns() { }
            }

            public abstract class Rows
            {
                /// <summary>
                /// Each property has its own row, numbered 1 to 9. Rows.Currency is row 7 here,
                /// while Columns.Numbers.Currency is column 8 on the datapoint sheet.
                /// </summary>
                public const int Issuer = 1,
                                 Framework = 2,
                                 Taxonomy = 3,
                                 TaxonomyVersion = 4,
                                 Module = 5,
                                 Period = 6,
                                 Currency = 7,
                                 Identifier = 8,
                                 IdentifierSchema = 9;

                protected Rows() { }
            }
        }
    }
}
