/*
 * Taxonomy contract: an IConcept over FraCode plus IConceptBase, adding version, standard and a
 * nullable publication date.
 */
using System;
using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    public interface ITaxonomy : IConcept<FraCode>, IConceptBase
    {
        string Version { get; }
        string TechnicalStandard { get; }
        DateTime? PublicationDate { get; }
    }
}
