/*
 * A TextBox that carries a header element and a table manager, both fixed at construction and
 * read-only afterwards.
 */
using System.Windows.Controls;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Controls.Extensions
{
    public class HeaderElementTextBox : TextBox
    {
        public HeaderElementTextBox(IHeaderElement headerElement, ITableManager tableManager)
        {
            this.HeaderElement = headerElement;
            this.TableManager = tableManager;
        }

        public IHeaderElement HeaderElement { get; }

        public ITableManager TableManager { get; }
    }
}
