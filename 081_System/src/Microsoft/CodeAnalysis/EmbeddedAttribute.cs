using System;

// This file defines an internal class used by the code analysis when compiling C# 8.0 For .NET Framework.
// Files in this project can use nullable types without breaking backward
// compatibility with applications that don't support nullable types yet.
// When a language feature depends on framework support, the compiler
// defines an internal class to detect if the current framework
// supports that feature.
// This feature support is needed to lift metadata from referenced assemblies.

#nullable enable

namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Marks compiler support types as embedded in this assembly so they do not clash with the same
	/// types elsewhere.
	/// </summary>
	internal sealed class EmbeddedAttribute : Attribute
	{
		public EmbeddedAttribute()
		{
		}
	}
}
