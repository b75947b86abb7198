using System.Runtime.CompilerServices;

// The tests of the program's non-UI steps reach the service locator helper the handlers use.
[assembly: InternalsVisibleTo("VELMELIN.WPF.Tests")]
