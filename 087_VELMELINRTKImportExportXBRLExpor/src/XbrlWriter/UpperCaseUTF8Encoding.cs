using System.Text;

namespace VELMELIN.RTK.ImportExport.XBRL.Exporter.XbrlWriter
{
    /// <summary>
    /// Implementation of <see cref="UTF8Encoding"/> that uppercases its WebName.
    /// </summary>
    public class UpperCaseUTF8Encoding : UTF8Encoding
    {
        /// <inheritdoc/>
        public override string WebName => base.WebName.ToUpper();
    }
}
