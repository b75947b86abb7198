/*
 * Builds one translated text for a concept from a row of TranslationsQuery or
 * OldTranslationsQuery, which share one column layout. It is keyed by ConceptID so a concept's
 * translations can be grouped.
 */
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mConceptTranslation : IDataReaderBuildable<mConceptTranslation>, IChildConcept
    {
        public mConceptTranslation Build(IDataReader row)
        {
            Text = row.IsDBNull(0) ? null : row.GetString(0);
            IsoCode = row.IsDBNull(1) ? null : row.GetString(1);
            ConceptID = row.GetInt32(2);
            // Role has no NULL check; both queries supply it, the old one as the constant 'label'.
            Role = row.GetString(3);
            return this;
        }

        public int GetParentHashCode()
        {
            return ConceptID;
        }

        public int ConceptID { get; private set; }
        public string Role { get; private set; }
        public string IsoCode { get; private set; }
        public string Text { get; private set; }
    }
}
