/*
 * Defines an identifier/scheme pair with value equality, which the helper uses to compare and
 * deduplicate the stored list.
 */
using System;
using System.Collections.Generic;

namespace VELMELIN.RTP.Settings.Models
{
    public interface IEntityIdentifier
    {
        string Identifier { get; }
        string Scheme { get; }
    }

    public struct EntityIdentifier : IEntityIdentifier
    {
        public EntityIdentifier(string identifier, string scheme)
        {
            Identifier = identifier;
            Scheme = scheme;
        }

        public string Identifier { get; }
        public string Scheme { get; }

        public override bool Equals(object obj)
        {
            // This matches any IEntityIdentifier, not only this struct, when both strings are
            // equal; string == is ordinal, so case matters.
            return obj is IEntityIdentifier identifier &&
                   Identifier == identifier.Identifier &&
                   Scheme == identifier.Scheme;
        }

        public override int GetHashCode()
        {
            var hashCode = -482010960;
            // Multiply-and-add combining makes the hash depend on field order, and a null string
            // contributes zero.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Identifier);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Scheme);
            return hashCode;
        }

        /// <summary>
        /// This applies only to operands typed as the struct; two IEntityIdentifier variables
        /// compared with == use reference equality.
        /// </summary>
        public static bool operator ==(EntityIdentifier left, EntityIdentifier right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(EntityIdentifier left, EntityIdentifier right)
        {
            return !(left == right);
        }
    }
}
