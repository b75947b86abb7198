/*
 * Turns one row of TranslationsQuery or OldTranslationsQuery (text, ISO code, concept ID, role)
 * into a translation. GetParentHashCode returns ConceptID, so each translation is keyed to its
 * concept.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    [ExcludeFromCodeCoverage]
    internal class mConceptTranslation : IDataReaderBuildable<mConceptTranslation>, IChildConcept
    {
        public mConceptTranslation Build(IDataReader row)
        {
            Text = row.IsDBNull(0) ? null : row.GetString(0);
            IsoCode = row.IsDBNull(1) ? null : row.GetString(1);
            ConceptID = row.GetInt32(2);
            // Role has no NULL check; both translation queries supply it, and OldTranslationsQuery
            // supplies the constant 'label'.
            Role = row.GetString(3);

            return this;
        }
        public int GetParentHashCode() => ConceptID;

        public int ConceptID { get; private set; }
        public string Role { get; private set; }
        public string IsoCode { get; private set; }
        public string Text { get; private set; }
    }
}
