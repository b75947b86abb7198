using System;

// This file defines an internal class used by the code analysis when compiling C# 8.0 For .NET Framework.
// Files in this project can use nullable types without breaking backward
// compatibility with applications that don't support nullable types yet.
// When a language feature depends on framework support, the compiler
// defines an internal class to detect if the current framework
// supports that feature.

#nullable enable

// This attribute allows the compiler to indicate nullability annotations
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field |
		AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue |
		AttributeTargets.GenericParameter,
		AllowMultiple = false, Inherited = false)]
	internal sealed class NullableAttribute : Attribute
	{
		/// <summary>
		/// One flag per type position, or a single flag that applies to all positions.
		/// </summary>
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte b)
		{
			// A single byte is stored as a one-element array so readers handle both constructors
			// alike.
			NullableFlags = new byte[] { b };
		}

		public NullableAttribute(byte[] b)
		{
			NullableFlags = b;
		}
	}
}
