/*
 * View model for a properties pane that lists the currently selected table cells and lets the user
 * give one currency to every selected cell whose fact column is multi-currency. Callers fill or
 * clear the Cells collection. Each change to it refreshes command availability and the summary
 * texts, and selects the first cell. SetCurrencyCommand writes the chosen currency into each such
 * cell's row, then publishes a table-data-changed event keyed by TableManager. Currencies is
 * searched whenever all those cells share one value, so it has to be set by then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using GalaSoft.MvvmLight.Command;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    public class CellPropertiesViewModel : ICellPropertiesViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        private ITableManager _tableManager;
        private IModelCell _selectedCell;
        private IEnumerable<ICurrency> _currencies;
        private ICurrency _selectedCurrency;

        public CellPropertiesViewModel()
        {
            Cells = new ObservableCollection<IModelCell>();
            Cells.CollectionChanged += Cells_CollectionChanged;
            // The command is enabled only when a currency is chosen, it differs from the cells'
            // common ISO code, and at least one multi-currency cell is selected. For example, with
            // mixed currencies the common code is "<multiple values>", so any chosen currency
            // enables it.
            SetCurrencyCommand = new CommandHandler(SetCurrency, parameter => SelectedCurrency != null && !SelectedCurrency.ISOCode.Equals(SelectedCellsCommonCurrencyISOCode()) && SupportedCellsSelected);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ITableManager TableManager
        {
            get => _tableManager;
            set
            {
                _tableManager = value;
                // Only the label is notified, because its text embeds the table code of the
                // manager.
                OnPropertyChanged(nameof(SelectedTableLabel));
            }
        }

        public ObservableCollection<IModelCell> Cells { get; }

        public string Title => "Cell Properties";
        public string SelectedTableLabel => TableManager != null ? "List of selected cells (" + TableManager.TableCode.TableCode + "):" : "List of selected cells";
        /// <summary>
        /// This is empty when no multi-currency cells are selected. Otherwise it is the shared ISO
        /// code or "&lt;multiple values&gt;".
        /// </summary>
        public string SelectedCellsCurrencyValue => CellsWithMultiCurrency.Count()>0? SelectedCellsCommonCurrencyISOCode():string.Empty;

        public IModelCell SelectedCell
        {
            get => _selectedCell;
            set
            {
                _selectedCell = value;
                OnPropertyChanged(nameof(SelectedCell));
            }
        }

        public IEnumerable<ICurrency> Currencies
        {
            get => _currencies;
            set
            {
                _currencies = value;
                OnPropertyChanged("Currencies");
            }
        } 

        public ICurrency SelectedCurrency
        {
            get => _selectedCurrency;
            set
            {
                _selectedCurrency = value;
                OnPropertyChanged(nameof(SelectedCurrency));
            }
        }

        public ICommand SetCurrencyCommand { get; }

        public bool SupportedCellsSelected => CellsWithMultiCurrency.Any();

        /// <summary>
        /// A cell without a fact column counts as not multi-currency, through the fallback to
        /// false.
        /// </summary>
        private IEnumerable<IModelCell> CellsWithMultiCurrency => Cells.Where(cell => cell.DDSFactColumn?.IsMultiCurrency ?? false);

        /// <summary>
        /// The count is of multi-currency cells only. For example, 5 selected cells of which 2
        /// support it give "(2 of all selected cells support multi currency)".
        /// </summary>
        public string SelectedCellsAmount => !Cells.Any() ? "(no cells selected)" : CellsWithMultiCurrency.Any() ? $"({CellsWithMultiCurrency.Count()} of all selected cells support multi currency)" : "(selected cells don't support multi currency)";

        private string SelectedCellsCommonCurrencyISOCode()
        {
            // This is lazy, so each cell's currency is read again from its row on every
            // enumeration below.
            var selectedCurrencies = CellsWithMultiCurrency.Select(cell => cell.DDSRow.GetCurrency(cell.DDSFactColumn.ColumnName));

            ICurrency selectedCellsCurrency = null;

            // A mapping is attempted only when every value is the same. With no cells the distinct
            // count is 0, so the result is "<multiple values>". It is the same if the shared value
            // matches no entry in Currencies. SingleOrDefault throws if two currencies share that
            // MemberID.
            if (selectedCurrencies.Distinct().Count()==1)
            {
                selectedCellsCurrency = Currencies.SingleOrDefault(currency => currency.MemberID ==selectedCurrencies.First());
            }
            return selectedCellsCurrency?.ISOCode ?? "<multiple values>";
        }

        #region private methods

        private void SetCurrency(object obj)
        {
            try
            {
                foreach (var cell in CellsWithMultiCurrency)
                {
                    // A null MemberID is written when no currency is selected. If a column rejects
                    // the value, the loop stops there and cells already updated keep the new
                    // currency.
                    cell.DDSRow.SetCurrency(cell.DDSFactColumn.ColumnName, _selectedCurrency?.MemberID);
                }
            }
            catch (RTK.DDS.Repository.Exception.ColumnDoesNotSupportMultiCurrency e)
            {
                new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("CellPropertiesViewModel_MultiCurrencyNotSupported"), e.Message).Show();
            }

            // The event and the notification run whether or not the loop failed. TableManager must
            // be set, since its Key is read.
            new ServiceLocatorHelper().GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(TableManager.Key));
            OnPropertyChanged("SelectedCellsCurrencyValue");
        }

        private void Cells_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // This asks WPF to re-run CanExecute, so SetCurrencyCommand follows the new selection.
            CommandManager.InvalidateRequerySuggested();
            OnPropertyChanged(nameof(SelectedCellsAmount));
            OnPropertyChanged(nameof(SelectedCellsCurrencyValue));
            OnPropertyChanged(nameof(SupportedCellsSelected));
            // After a clear the old SelectedCell is left as it is, which is why
            // ClearPropertiesWindow nulls it itself.
            if (Cells.Any())
            {
                SelectedCell = Cells[0];
            }
        }

        #endregion

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        public void ClearPropertiesWindow(bool shouldClearCurrencies)
        {
            SelectedCell = null;
            SelectedCurrency = null;
            if(shouldClearCurrencies) Currencies = null;
            TableManager = null;
            // Clearing last raises CollectionChanged with an empty list. That refreshes the
            // labels, and the currency text becomes empty without Currencies being searched.
            Cells.Clear();
        }
    }
}
