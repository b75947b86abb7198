using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Concepts
{
    public sealed class Release : IRelease, IEquatable<Release>
    {
        public Release(VELMELIN.DPM.Model.Concepts.IRelease release) : this(new ReleaseCode(release))
        { }

        public Release(ReleaseCode releaseCode)
        {
            ReleaseCode = releaseCode;
        }

        public ReleaseCode ReleaseCode { get; }

        public OwnerCode OwnerCode => ReleaseCode.OwnerCode;

        ReleaseCode? IReleaseCodeProvider.ReleaseCode => ReleaseCode;

        IDTOCode IDTOObject.Code => ReleaseCode;

        /// <summary>
        /// Identity rests on the release code alone (its business code and owner).
        /// </summary>
        public override bool Equals(object obj) => obj is Release release && Equals(release);

        public bool Equals(Release release) => release is not null && release.ReleaseCode == ReleaseCode;

        public override int GetHashCode() => ReleaseCode.GetHashCode();

        public override string ToString() => ReleaseCode.ToString();
    }
}
