using System.Runtime.CompilerServices;

// The tests of the program's non-UI code (tests/VELMELIN.WPF.Tests) reach its internal helpers,
// such as ServiceLocatorHelper.RegisterDatabase, as the program's own handlers do.
[assembly: InternalsVisibleTo("VELMELIN.WPF.Tests")]
