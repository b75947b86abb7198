/*
 * A table view tagged with an identifier given at construction. The second constructor also sets
 * its DataContext, and the ID cannot be changed from outside afterwards.
 */
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;
using System.Windows.Controls;
using System.Windows;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using System.Windows.Media.Animation;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    public partial class TableView
    {
        public TableView(string ID)
        {
            this.InitializeComponent();

            this.ID = ID;
        }

        public TableView(string ID, object dataContext) : this(ID)
        {
            this.DataContext = dataContext;
        }

        /// <summary>
        /// The private setter means only the constructor assigns the identifier.
        /// </summary>
        public string ID { get; private set; }
    }
}
