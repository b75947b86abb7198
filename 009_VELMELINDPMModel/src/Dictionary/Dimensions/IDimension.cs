/*
 * Base contract for a dimension: a concept with a QName code, tied to a domain.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

public interface IDimension : IConcept<QName>
{
	IDomain Domain { get; }
}
