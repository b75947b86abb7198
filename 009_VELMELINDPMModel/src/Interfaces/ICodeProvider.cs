/*
 * Exposes a code; TCode is covariant, so a provider of a derived reference type can stand in for a
 * base-typed one.
 */
namespace VELMELIN.DPM.Model.Interfaces;

public interface ICodeProvider<out TCode>
{
	TCode Code { get; }
}
