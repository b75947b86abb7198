/*
 * Loads a native library once at construction and looks up exported symbols by name from that
 * handle for SQLitePCL, returning zero for a missing export. Dispose releases the handle.
 */
using System.Runtime.InteropServices;
using SQLitePCL;
using NativeLibrary = System.Runtime.InteropServices.NativeLibrary;

namespace SQLite3MultipleCiphers;

internal sealed class NativeLibraryAdapter : IGetFunctionPointer, IDisposable
{
    private readonly nint _library;

    public NativeLibraryAdapter(string name) => _library = NativeLibrary.Load(name);

    public nint GetFunctionPointer(string name) =>
        NativeLibrary.TryGetExport(_library, name, out var handle) ? handle : nint.Zero;

    public void Dispose()
    {
        try
        {
            NativeLibrary.Free(_library);
        }
        catch (Exception e)
        {
            // Freeing failures are only logged, so Dispose never throws.
            Console.Error.WriteLine(e);
        }
    }
}
