/*
 * Abstract header layer with no members of its own; its constructor forwards every argument
 * unchanged to HeaderElement, and OpenHeaderElement builds on it.
 */
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public abstract class ContextHeaderElement : HeaderElement
    {
        public ContextHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType, Address children, HeaderOrientation orientation, string release, int dbID)
        : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, release, dbID)
        {

        }
    }
}
