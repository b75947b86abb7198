/*
 * Read-only view of one parsed Arelle message's type and text.
 */
namespace VELMELIN.Particles.Arelle;

public interface IArelleValidationError
{
    string MessageType { get; }

    string MessageContent { get; }
}
