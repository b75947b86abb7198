/*
 * Writes rows of values as comma-separated text lines to a file that the constructor creates or
 * overwrites. Each value becomes text and is quoted only when it holds a comma, a quote or a line
 * break. Disposal flushes and closes the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VELMELIN.PRIVEVIO.ImportExport.CSV.Export
{
    public class CsvWriter : IDisposable
    {

        private StreamWriter _streamWriter;

        public CsvWriter(string outputFile)
        {
            _streamWriter = File.CreateText(outputFile);
        }


        public void WriteCsvLine(IEnumerable<object> values)
        {
            var csvLine = string.Join(",", values.Select(x => Escape(x)));
            _streamWriter.WriteLine(csvLine);
        }


        private string Escape(object inputValue)
        {
            if (inputValue == null)
            {
                // A null value becomes an empty field, so the row null, 5 writes ",5".
                return string.Empty;
            }

            var value = inputValue.ToString();

            if (ShouldBeEscaped(value))
            {
                // Inner quotes are doubled, then the whole value is wrapped, so a"b becomes
                // "a""b".
                return $"\"{value.Replace("\"", "\"\"")}\"";
            }

            return value;
        }

        private bool ShouldBeEscaped(string value)
        {
            if (value.Contains(","))
            {
                return true;
            }

            if (value.Contains("\""))
            {
                return true;
            }

            if (value.Contains("\n") || value.Contains("\r"))
            {
                return true;
            }

            return false;
        }



        public void Dispose()
        {
            this._streamWriter.Flush();
            this._streamWriter.Close();
            this._streamWriter.Dispose();
        }
    }
}
