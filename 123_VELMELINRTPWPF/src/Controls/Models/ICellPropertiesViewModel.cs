/*
 * Contract for a view model that shows cell properties: a title, the cells and the selected one,
 * the owning table manager and the available currencies. Change notification lets a view bind to
 * them.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VELMELIN.RTP.WPF.Controls.Models
{
    interface ICellPropertiesViewModel : INotifyPropertyChanged
    {
        string Title { get; }
        ObservableCollection<IModelCell> Cells { get; }
        IModelCell SelectedCell { get; set; }
        ITableManager TableManager { get; set; }
        IEnumerable<ICurrency> Currencies { get; set; }

        /// <summary>
        /// The flag tells whether the currency list is cleared along with the rest of the window.
        /// </summary>
        void ClearPropertiesWindow(bool shouldClearCurrencies);
    }
}
