/*
 * Immutable value holding one Arelle message's type tag and text, printed as "[type] text".
 */
namespace VELMELIN.Particles.Arelle;

internal struct ArelleValidationError(string messageType, string messageContent) : IArelleValidationError
{
    public string MessageType { get; } = messageType;

    public string MessageContent { get; } = messageContent;

    public override string ToString() => $"[{MessageType}] {MessageContent}";
}
