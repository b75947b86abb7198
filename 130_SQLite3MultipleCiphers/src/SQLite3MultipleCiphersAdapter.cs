/*
 * Finds the bundled SQLite3MultipleCiphers native binary for the current OS and architecture next
 * to this assembly, then points SQLitePCL's raw API at it. Setup() resolves the path and passes it
 * to Setup(path). Setup(path) loads the library, builds a dynamic cdecl provider whose function
 * pointers come from that library, and installs it with raw.SetProvider.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using SQLitePCL;

namespace SQLite3MultipleCiphers;

public static class SQLite3MultipleCiphersAdapter
{
    /// <summary>
    /// Replaced with <see cref="WINDOWS_X86_BINARY" /> and <see cref="WINDOWS_X64_BINARY" />
    /// </summary>
    [Obsolete(
        $"Replaced with {nameof(WINDOWS_X86_BINARY)} and {nameof(WINDOWS_X64_BINARY)}")]
    public const string WINDOWS_BINARY = @"runtimes\win-x64\native\sqlite3mc_x64.dll";
    public const string WINDOWS_X86_BINARY  = @"runtimes\win-x86\native\sqlite3mc.dll";
    public const string WINDOWS_X64_BINARY  = @"runtimes\win-x64\native\sqlite3mc_x64.dll";
    public const string LINUX_BINARY        = @"runtimes/linux-x64/native/sqlite3mc.so";

    public static void Setup() => Setup(ResolveBinaryPath());

    public static void Setup(string binaryPath) => RegisterBinary(binaryPath);

    /// <summary>
    /// The Windows branch checks the OS architecture, not the process architecture, so a 32-bit
    /// process on 64-bit Windows gets the x64 path. Windows on any other architecture, such as
    /// Arm64, falls through to the final NotImplementedException.
    /// </summary>
    public static string ResolveBinaryPath()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            if (RuntimeInformation.OSArchitecture == Architecture.X64)
            {
                return ReturnIfFilesExists(Path.Combine(GetDirectory(), WINDOWS_X64_BINARY));
            }
            
            if (RuntimeInformation.OSArchitecture == Architecture.X86)
            {
                return ReturnIfFilesExists(Path.Combine(GetDirectory(), WINDOWS_X86_BINARY));
            }
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            return ReturnIfFilesExists(Path.Combine(GetDirectory(), LINUX_BINARY));
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            throw new NotImplementedException("SQLite3MultipleCiphers binaries has not been build for OSX platform.");
        }

        throw new NotImplementedException(
            $"SQLite3MultipleCiphers binaries has not been build for this platform: {RuntimeInformation.OSDescription}.");
    }

    /// <summary>
    /// Escape sequences in the location, such as %20, become literal characters before the
    /// directory is taken.
    /// </summary>
    private static string GetDirectory() =>
        Path.GetDirectoryName(Uri.UnescapeDataString(Assembly.GetExecutingAssembly().Location))!;

    private static string ReturnIfFilesExists(string path)
    {
        // A missing binary fails here with its full path, before any native load is attempted.
        if (File.Exists(path)) return path;

        throw new FileNotFoundException($"File {path} not found.", path);
    }

    private static void RegisterBinary(string binaryPath)
    {
        var libraryAdapter = new NativeLibraryAdapter(binaryPath);
        // The provider resolves each native function through the adapter's GetFunctionPointer.
        SQLite3Provider_dynamic_cdecl.Setup("sqlite3", libraryAdapter);
        var provider = new SQLite3Provider_dynamic_cdecl();
        raw.SetProvider(provider);
    }
}
