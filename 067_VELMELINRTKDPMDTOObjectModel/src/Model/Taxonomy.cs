/*
 * Taxonomy concept keyed by a framework code, with an optional publication date, a technical
 * standard and a version.
 */
using System;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class Taxonomy : Concept<FraCode>, ITaxonomy
    {
        public DateTime? PublicationDate { get; internal set; }
        public string TechnicalStandard { get; internal set; }
        public string Version { get; internal set; }
    }
}
