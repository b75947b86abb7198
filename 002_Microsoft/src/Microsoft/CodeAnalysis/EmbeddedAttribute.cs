/*
 * Declares an empty, sealed attribute class with no members or behavior.
 */
using System;

namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : Attribute
{
}
