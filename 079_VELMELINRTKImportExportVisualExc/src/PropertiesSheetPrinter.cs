/*
 * Writes a report's identifying properties into a ClosedXML worksheet as a two-column sheet, with
 * labels in the first column and values in the second. Each property has one row. A property's
 * header and value share the same row constant from the nested layout classes. The method only
 * sets cell values. It does not create, name or format the worksheet, so the caller must supply
 * one.
 */
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ReportRepository;
using ClosedXML.Excel;
using System;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export
{
    /// <summary>
    /// Holds no state, so one instance can print any number of sheets.
    /// </summary>
    sealed internal class PropertiesSheetPrinter
    {
        #region Public methods
        /// <summary>
        /// Prints the properties of the report.
        /// </summary>
        /// <param name="worksheet"><see cref="IXLWorksheet"/> to print the properties.</param>
        /// <param name="report"><see cref="IReport"/> Report to get the properties from.</param>
        public void PrintReportPropertesWorksheet(IXLWorksheet worksheet, IReport report)
        {
            // Headers
            worksheet.Cell(ReportProperies.Rows.Issuer, ReportProperies.Columns.Header).SetValue(
                "Issuer"
            );
            // All headers are written before any value, each in the header column on the row its
            // value will later use.
            worksheet.Cell(ReportProperies.Rows.Framework, ReportProperies.Columns.Header).SetValue(
                "Framework"
            );
            worksheet.Cell(ReportProperies.Rows.Taxonomy, ReportProperies.Columns.Header).SetValue(
                "Taxonomy"
            );
            worksheet.Cell(ReportProperies.Rows.TaxonomyVersion, ReportProperies.Columns.Header).SetValue(
                "Taxonomy version"
            );
            worksheet.Cell(ReportProperies.Rows.Module, ReportProperies.Columns.Header).SetValue(
                "Module"
            );
            worksheet.Cell(ReportProperies.Rows.Period, ReportProperies.Columns.Header).SetValue(
                "Period"
            );
            worksheet.Cell(ReportProperies.Rows.Currency, ReportProperies.Columns.Header).SetValue(
                "Currency"
            );
            worksheet.Cell(ReportProperies.Rows.Identifier, ReportProperies.Columns.Header).SetValue(
                "Identifier"
            );
            worksheet.Cell(ReportProperies.Rows.IdentifierSchema, ReportProperies.Columns.Header).SetValue(
                "Identifier schema"
            );

            // Values
            worksheet.Cell(ReportProperies.Rows.Issuer, ReportProperies.Columns.Value).SetValue(
                report.Module.Code.ConceptOwner
            );
            // The issuer line above and the next four read through report.Module.Code. If the
            // report, its Module or its Code is null, the method throws after only the headers
            // have been written.
            worksheet.Cell(ReportProperies.Rows.Framework, ReportProperies.Columns.Value).SetValue(
                report.Module.Code.FrameworkCode
            );
            worksheet.Cell(ReportProperies.Rows.Taxonomy, ReportProperies.Columns.Value).SetValue(
                report.Module.Code.TaxonomyCode
            );
            worksheet.Cell(ReportProperies.Rows.TaxonomyVersion, ReportProperies.Columns.Value).SetValue(
                report.Module.Code.TaxonomyVersion
            );
            worksheet.Cell(ReportProperies.Rows.Module, ReportProperies.Columns.Value).SetValue(
                report.Module.Code.ConceptCode
            );
            // Period, currency, identifier and scheme are read directly from the report rather
            // than from its module code.
            worksheet.Cell(ReportProperies.Rows.Period, ReportProperies.Columns.Value).SetValue(
                report.Date
            );
            worksheet.Cell(ReportProperies.Rows.Currency, ReportProperies.Columns.Value).SetValue(
                report.Currency
            );
            worksheet.Cell(ReportProperies.Rows.Identifier, ReportProperies.Columns.Value).SetValue(
                report.Identifier
            );
            worksheet.Cell(ReportProperies.Rows.IdentifierSchema, ReportProperies.Columns.Value).SetValue(
                report.Scheme
            );
        }
        #endregion
        #region Nested classes
        /// <summary>
        /// Contains the constants used to export the report properties.
        /// </summary>
        internal static class ReportProperies
        {
            /// <summary>
            /// ClosedXML column numbers start at 1, so headers land in column A and values in
            /// column B.
            /// </summary>
            public static class Columns
            {
                public const Int32 Header = 1;
                public const Int32 Value = 2;
            }
            /// <summary>
            /// Rows 1 to 9 follow the order in which the properties are printed. Adding a property
            /// needs its own row number plus both a header call and a value call.
            /// </summary>
            public static class Rows
            {
                public const Int32 Issuer = 1;
                public const Int32 Framework = 2;
                public const Int32 Taxonomy = 3;
                public const Int32 TaxonomyVersion = 4;
                public const Int32 Module = 5;
                public const Int32 Period = 6;
                public const Int32 Currency = 7;
                public const Int32 Identifier = 8;
                public const Int32 IdentifierSchema = 9;
            }

            /// <summary>
            /// Holds the text Properties next to the cell layout. The printing method receives its
            /// worksheet as a parameter instead of looking it up by this name.
            /// </summary>
            public const String Worksheet = "Properties";
        }
        #endregion
    }
}
