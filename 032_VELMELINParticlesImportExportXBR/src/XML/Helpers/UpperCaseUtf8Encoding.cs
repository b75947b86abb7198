/*
 * UTF-8 encoding that reports its WebName in upper case, for example "UTF-8".
 */
using System.Text;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;

public sealed class UpperCaseUtf8Encoding : UTF8Encoding
{
    public override string WebName => base.WebName.ToUpper();
}
