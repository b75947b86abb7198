/*
 * Balance side; the mixed-case names are aliases with the same values.
 */
namespace VELMELIN.DPM.Model.Enums;

public enum BalanceType
{
	CREDIT,
	DEBIT,
	Credit = CREDIT,
	Debit = DEBIT,
}
