using System.Collections.Concurrent;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;

/// <summary>
/// ResolveDDSRow and CreateContextRowsMap rely on equal input giving an equal hash string, so the
/// keys stay comparable.
/// </summary>
public interface IHashHelper
{
    /// <summary>
    ///     Builds an MD5 hash for input string.
    /// </summary>
    /// <param name="input">Input string to be used in hash function.</param>
    /// <returns>String encoded hash code for input string.</returns>
    string CreateMD5(string input);
}
