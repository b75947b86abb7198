using System;

// This file defines an internal class used by the code analysis when compiling C# 8.0 For .NET Framework.
// Files in this project can use nullable types without breaking backward
// compatibility with applications that don't support nullable types yet.
// When a language feature depends on framework support, the compiler
// defines an internal class to detect if the current framework
// supports that feature.

#nullable enable

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Compiler-recognised marker carrying the default nullability for everything inside the
	/// annotated type or method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
	internal sealed class NullableContextAttribute : Attribute
	{
		/// <summary>
		/// Same flag encoding as NullableAttribute, applied as a default to the whole scope.
		/// </summary>
		public readonly byte Flag;

		public NullableContextAttribute(byte b)
		{
			Flag = b;
		}
	}
}
