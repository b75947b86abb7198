/*
 * Pairs a success flag with an optional value; a failure passes false and leaves the value at its
 * default.
 */
namespace VELMELIN.RTK.WPF.ImportExport.Helpers.QuickExcelReader
{
    internal readonly record struct Result<T>
    {
        public T? Value { get; }

        public bool IsSuccess { get; }

        public Result(bool isSuccess, T? value = default)
        {
            Value = value;
            IsSuccess = isSuccess;
        }
    }
}
