/*
 * A ComboBox that carries a header element and a table manager; the header element can be replaced
 * later, but the table manager cannot.
 */
using System.Windows.Controls;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Controls.Extensions
{
    public class HeaderElementComboBox : ComboBox
    {
        public HeaderElementComboBox(IHeaderElement headerElement, ITableManager tableManager)
        {
            this.HeaderElement = headerElement;
            this.TableManager = tableManager;
        }

        public IHeaderElement HeaderElement { get; set; }

        public ITableManager TableManager { get; }
    }
}
