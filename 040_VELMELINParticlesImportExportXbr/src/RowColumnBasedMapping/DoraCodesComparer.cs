/*
 * Treats row and column codes as equal when they match once leading 'r' or 'c' characters are
 * ignored, so a code written with or without its prefix compares equal.
 */
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.RowColumnBasedMapping;

public class DoraCodesComparer : IEqualityComparer<string>
{
    private const char RowChar = 'r';
    private const char ColumnChar = 'c';

    public bool Equals(string? x, string? y)
    {
        if (string.IsNullOrEmpty(x) ^ string.IsNullOrEmpty(y)) return false;
        if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y)) return true;
        // Hashes agree only when the unprefixed codes agree, e.g. "r0010" and "0010" both hash as
        // "0010".
        if (GetHashCode(x!) != GetHashCode(y!)) return false;
        
        // Gives the bare side the prefix the other side carries, so "c0010" against "0010" becomes
        // "c0010" against "c0010".
        if(x!.StartsWith(ColumnChar) && !y!.StartsWith(ColumnChar))
            y = $"{ColumnChar}{y}";
        if(x.StartsWith(RowChar) && !y!.StartsWith(RowChar))
            y = $"{RowChar}{y}";

        if(y!.StartsWith(ColumnChar) && !x.StartsWith(ColumnChar))
            x = $"{ColumnChar}{x}";
        if(y.StartsWith(RowChar) && !x.StartsWith(RowChar))
            x = $"{RowChar}{x}";

        return x.Equals(y);
    }

    public int GetHashCode(string obj)
    {
        return (string.IsNullOrEmpty(obj) ? string.Empty : obj)
               .TrimStart(RowChar, ColumnChar)
               .GetHashCode();
    }
}
