using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Concepts
{
    public sealed class Label : ILabel
    {
        public Label(VELMELIN.DPM.Model.Concepts.ILabel label) : this(label.Language.IsoCode,
                                                                      new OwnerCode(label.Owner),
                                                                      label.Role,
                                                                      label.Text)
        { }

        public Label(string languageCode, OwnerCode ownerCode, string role, string text)
        {
            LanguageCode = languageCode;
            OwnerCode = ownerCode;
            Role = role;
            Text = text;
        }

        public string LanguageCode { get; }

        public OwnerCode OwnerCode { get; }

        public string Role { get; }

        public string Text { get; }

        public override string ToString() => $"{LanguageCode}, {Role}: {Text}";
    }
}
