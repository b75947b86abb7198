/*
 * Domain member: a concept with a QName code, linked back to its domain.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using System.Collections.Generic;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

public interface IMember : IConcept<QName>
{
	IDomain Domain { get; }
}
