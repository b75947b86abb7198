/*
 * String values for the two label roles defined here.
 */
namespace VELMELIN.DPM.Model.Concepts;

public static class PredefinedLabelRoles
{
	public const string DESCRIPTION = "description";
	public const string LABEL = "label";
}
