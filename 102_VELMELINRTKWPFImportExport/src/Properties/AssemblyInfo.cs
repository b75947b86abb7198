using System.Runtime.CompilerServices;

// The tests of the program's non-UI steps reach the wizard's quick Excel properties reader.
[assembly: InternalsVisibleTo("VELMELIN.WPF.Tests")]
