/*
 * Holds two settable lookup delegates, which stay null until an owner assigns them, as
 * MemberExtractor's constructor does.
 */
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members
{
    public class MemberResolver : IMemberResolver
    {
        public Func<int, IMember> GetMappedObject { get; set; }

        public Func<int, IEnumerable<IMember>> GetMappedChildren { get; set; }
    }
}
