/*
 * Identifies a table cell by three sets of codes (row, column and sheet), each kept sorted so the
 * order the codes arrive in does not affect equality or hashing. Cells combine with + by pooling
 * each set, and == compares a cached hash before comparing each sorted sequence.
 */
namespace VELMELIN.DPM.Model.Codes;

public struct CellCode
{
    private int? _hashCode;


    public CellCode(IEnumerable<string>      rowCodes,
                    IEnumerable<string>      columnCodes,
                    IEnumerable<string>      sheetCodes)
    {
        // Sorting and copying to an array fixes the order once: rows {"b","a"} and {"a","b"} both
        // become ["a","b"] and so compare equal.
        static IEnumerable<string> PrepareCodes(IEnumerable<string> codes) =>
            codes.OrderBy(x => x).ToArray();

        RowCodes     = PrepareCodes(rowCodes);
        ColumnCodes  = PrepareCodes(columnCodes);
        SheetCodes   = PrepareCodes(sheetCodes);
        _hashCode    = null;
    }


    public CellCode()
    {
        RowCodes    = Enumerable.Empty<string>();
        ColumnCodes = Enumerable.Empty<string>();
        SheetCodes  = Enumerable.Empty<string>();
        _hashCode   = null;
    }


    public IEnumerable<string> RowCodes    { get; }
    public IEnumerable<string> ColumnCodes { get; }
    public IEnumerable<string> SheetCodes  { get; }


    public override string ToString() =>
        $"r:{string.Join(" ", RowCodes)} c:{string.Join(" ", ColumnCodes)} z:{string.Join(" ", SheetCodes)}";


    /// <summary>
    /// Duplicates are kept, so r:a plus r:a gives r:a a, which is not equal to r:a.
    /// </summary>
    public static CellCode operator +(CellCode a, CellCode b) =>
        new(a.RowCodes.Concat(b.RowCodes).OrderBy(x => x), 
            a.ColumnCodes.Concat(b.ColumnCodes).OrderBy(x => x), 
            a.SheetCodes.Concat(b.SheetCodes).OrderBy(x => x));


    /// <summary>
    /// The hash is computed on the first call and stored in _hashCode, and later calls on the same
    /// value return the stored hash.
    /// </summary>
    public override int GetHashCode()
    {
        if (_hashCode.HasValue)
            return _hashCode.Value;

        var hash = 17;

        hash = CombineHashCodes(hash, RowCodes);
        hash = CombineHashCodes(hash, ColumnCodes);
        hash = CombineHashCodes(hash, SheetCodes);

        _hashCode = hash;

        return _hashCode.Value;
    }


    public override bool Equals(object? obj) =>
        obj is CellCode codes
        && this == codes;


    /// <summary>
    /// Unequal hashes reject cheaply; equal hashes still need every sequence to match element by
    /// element in order.
    /// </summary>
    public static bool operator ==(CellCode x,
                                   CellCode y) =>
        x.GetHashCode() == y.GetHashCode()
        && x.RowCodes.SequenceEqual(y.RowCodes)
        && x.ColumnCodes.SequenceEqual(y.ColumnCodes)
        && x.SheetCodes.SequenceEqual(y.SheetCodes);


    public static bool operator !=(CellCode x,
                                   CellCode y) =>
        !(x == y);


    /// <summary>
    /// Folds each code into the running hash as hash*23 plus the code's hash, so rows [a] give
    /// 17*23+hash(a); a null sequence makes the result 0.
    /// </summary>
    internal static int CombineHashCodes(int                hash,
                                         IEnumerable<string>? codes) =>
        codes == null
            ? 0
            : codes.Aggregate(hash, (current, x) => current * 23 + x.GetHashCode());
}
