/*
 * Checks the cells of every table manager carried by the event before a save goes ahead. A cell
 * counts as invalid when its data type is neither NaN nor ENUMERATION and its value fails display
 * conversion. If any table has an invalid cell, the user sees a Yes/No box that lists the failing
 * table keys, and any answer other than Yes aborts the orchestration through the event's aborter.
 */
using System.Linq;
using System.Windows;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Handlers
{
    /// <summary>
    /// This handler is responsible for checking data correctness before saving tables
    /// </summary>
    public class CheckTableDataCorrectnessEventHandler : EventHandlerBase, IEventHandler<CheckTablesDataCorrectnessEvent>
    {
        /// <summary>
        /// One validator is created per handler and reused for every cell checked.
        /// </summary>
        private readonly DataTypeValidator _dataTypeValidator;

        public CheckTableDataCorrectnessEventHandler(IEventBus eventBus) : base(eventBus)
        {
            _dataTypeValidator = new DataTypeValidator();
        }

        /// <summary>
        /// Fires when CheckTablesDataCorrectnessEvent
        /// </summary>
        /// <param name="_event">CheckTablesDataCorrectnessEvent event data</param>
        public void Handle(CheckTablesDataCorrectnessEvent _event)
        {
            // ToList runs validation once, so the later Any and Select calls do not check the
            // cells again.
            var tablesWithIncorrectData = _event.TableManagers
                .Where(x => !IsTableValid(x))
                .ToList();

            if (tablesWithIncorrectData.Any())
            {
                var tablesKeys = tablesWithIncorrectData.Select(x => x.Key);
                // For example, tables with keys A and B become "A, B".
                var tablesString = string.Join(", ", tablesKeys);

                // The looked-up message is used as a format template, with the joined key list
                // filling placeholder {0}.
                var messageStructure = new ServiceLocatorHelper().MessageProvider.GetMessageStructure("CheckTableDataCorrectnessEventHandler");

                var message = string.Format(messageStructure.Message, tablesString);

                if (MessageBox.Show(
                    message,
                    messageStructure.Header,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Information) != MessageBoxResult.Yes)
                {
                    // The aborter is the one the orchestration builders take from the
                    // orchestration that holds this check step.
                    _event.OrchestrationAborter.Abort();
                }
            }
        }

        #region Helpers

        /// <summary>
        /// Stops at the first failing cell; a table with no cells is valid.
        /// </summary>
        public bool IsTableValid(ITableManager tableManager)
        {
            foreach (ICell cell in tableManager.AllCells)
            {
                if (!CheckCell(cell))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckCell(ICell cell)
        {
            // The conversion error text is not used; only the success flag matters.
            string error;
            // Cells without a data type and enumeration cells pass without a conversion check;
            // every other cell is valid only if its value converts for display under its data type.
            if (cell.dataType == DataType.NaN 
                || cell.dataType == DataType.ENUMERATION 
                || _dataTypeValidator.ConvertToDisplay(cell.value, cell.dataType, out error))
            {
                return true;
            }

            return false;
        }

        #endregion Helpers
    }
}
