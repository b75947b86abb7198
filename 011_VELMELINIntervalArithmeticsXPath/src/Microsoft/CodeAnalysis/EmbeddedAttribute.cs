/*
 * Declares an empty sealed attribute with no members or behaviour.
 */
namespace Microsoft.CodeAnalysis;

sealed class EmbeddedAttribute : Attribute
{

}
