/*
 * Typed cell values, readable untyped through the non-generic column interface.
 */
namespace VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;

public interface ICsvColumn<T> : ICsvColumn
{
    public new T Value { get; }

    object? ICsvColumn.Value => Value;
}

public record CsvColumn<T>(T Value) : ICsvColumn<T>;
