/*
 * Turns text codes from the database into model enums. Balance and period names ignore case and
 * surrounding spaces, while axis letters must match exactly. Any value not listed throws
 * NotImplementedException, so these methods never return null.
 */
using VELMELIN.OLDDPM.Model.Enums;
using System;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
  public class EnumConverter
  {
    internal BalanceType? BalanceTypeConverter(string type)
    {
      switch(type.Trim().ToLower())
      {
        case "credit": return BalanceType.CREDIT;
        case "debit": return BalanceType.DEBIT;
      }
      throw new NotImplementedException("Not recognized BalanceType");
    }

    internal PeriodType? PeriodTypeConverter(string type)
    {
      switch (type.Trim().ToLower())
      {
        case "flow": return PeriodType.FLOW;
        case "stock": return PeriodType.STOCK;
      }
      throw new NotImplementedException("Not recognized PeriodType");
    }

    internal Axes AxisTypeConverter(string orientation)
    {
      // Orientation is compared as is, so "x" or " X" falls through to the exception.
      switch(orientation)
      {
        case "X": return Axes.COLUMNS;
        case "Y": return Axes.ROWS;
        case "Z": return Axes.SHEETS;
      }
      throw new NotImplementedException("Not recognized axis type");
    }
  }
}
