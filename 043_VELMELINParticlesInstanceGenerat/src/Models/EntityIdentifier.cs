/*
 * Immutable record pairing an identifier string with an optional scheme; record equality compares
 * both values, so equal pairs match.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELMELIN.Particles.InstanceGenerator.Models;

#nullable enable

public record EntityIdentifier : IEntityIdentifier
{
    public EntityIdentifier(string identifier, string? scheme) {
        Identifier = identifier;
        Scheme = scheme;
    }

    public string Identifier { get; }
    public string? Scheme { get; }
}
