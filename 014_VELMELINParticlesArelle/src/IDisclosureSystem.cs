/*
 * One selectable disclosure system: a lookup key and a readable description.
 */
namespace VELMELIN.Particles.Arelle;

public interface IDisclosureSystem
{
    string Key { get; }

    string Description { get; }
}
