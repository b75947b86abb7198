/*
 * Table axis with a string code, a position order and an orientation.
 */
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Reporting.Tables;

public interface IAxis : IConcept<string>
{
	int Order { get; }
	Orientation Orientation { get; }
}
