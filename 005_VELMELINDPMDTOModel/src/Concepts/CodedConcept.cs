/*
 * Gives a concept a strongly typed code and bases equality, hashing and ToString on that code,
 * while the dates and external codes come from the Concept base.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Concepts
{
    public abstract class CodedConcept<T> : Concept where T : IDTOCode
    {
        protected T StronglyTypedCode { get; }

        protected CodedConcept(T code, VELMELIN.DPM.Model.Concepts.IConcept concept) : base(concept) => StronglyTypedCode = code;

        public override IDTOCode Code => StronglyTypedCode;

        public override bool Equals(object obj)
        {
            // Dates and external codes are ignored here, and the hash check only rejects unequal
            // codes early.
            if (obj is CodedConcept<T> concept)
                return GetHashCode() == concept.GetHashCode() && StronglyTypedCode.Equals(concept.StronglyTypedCode);

            return false;
        }

        public override int GetHashCode() => StronglyTypedCode.GetHashCode();

        public override string ToString() => $"code: {StronglyTypedCode}, {base.ToString()}";
    }
}
