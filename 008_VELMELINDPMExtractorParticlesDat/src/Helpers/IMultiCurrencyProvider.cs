using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

/// <summary>
/// Both overloads return a cell with the currency ordinate mapped onto it; the second limits the
/// lookup to one table.
/// </summary>
public interface IMultiCurrencyProvider
{
    /// <summary>
    /// Get cell with currency ordinateID mapped
    /// </summary>
    ICell GetCellWithMultiCurrency(ICell cell);

    /// <summary>
    /// Get cell with currency ordinateID mapped
    /// </summary>
    ICell GetCellWithMultiCurrency(ICell cell, int tableId);
}
