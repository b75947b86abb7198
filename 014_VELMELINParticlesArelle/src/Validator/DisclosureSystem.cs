/*
 * Public value type naming one disclosure system; its string form shows only the description.
 */
namespace VELMELIN.Particles.Arelle.Validator;

public struct DisclosureSystem(string key, string description) : IDisclosureSystem
{
    public string Key { get; } = key;

    public string Description { get; } = description;

    public override string ToString() => Description;
}
