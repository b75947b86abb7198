/*
 * Three serializable enums: axis kinds (rows, columns, sheets), period types and balance sides.
 */
using System;

namespace VELMELIN.OLDDPM.Model.Enums
{
    [Serializable]
    public enum Axes { ROWS, COLUMNS, SHEETS }

    [Serializable]
    public enum PeriodType { STOCK, FLOW }

    [Serializable]
    public enum BalanceType { CREDIT, DEBIT }
}
