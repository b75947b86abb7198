/*
 * Axis direction stored as character codes 'x', 'y' and 'z'; every other name is an alias.
 */
namespace VELMELIN.DPM.Model.Enums;

public enum Orientation
{
	ROW = 'y',
	COLUMN = 'x',
	SHEET = 'z',
	Row = ROW,
	Column = COLUMN,
	Sheet = SHEET,
	X = COLUMN,
	Y = ROW,
	Z = SHEET,
	x = COLUMN,
	y = ROW,
	z = SHEET,
}
