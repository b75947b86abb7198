/*
 * Builds a template for each combo box item: a TextBlock bound to the item's PresentationLabel,
 * shown in bold when that member is currently chosen in a semi-open header. The constructor that
 * was used decides where that choice is looked up. The sheet variant checks every header of every
 * address. The header variant follows each header's chain of first children. A new template is
 * built for every item, so the bold state matches the selection at the moment the template is
 * chosen.
 */
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Data;
using System.Linq;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Controls.TemplateSelectors
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using VELMELIN.RTK.ViewStructure;

    public class ComboBoxTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Addresses searched by the sheet variant; set only by the IAddress constructor and null
        /// otherwise.
        /// </summary>
        private readonly IEnumerable<IAddress> allContexts;

        /// <summary>
        /// Root headers searched by the header variant; set only by the header constructor and null
        /// otherwise.
        /// </summary>
        private readonly IReadOnlyCollection<IHeaderElement> headers;

        /// <summary>
        /// Chooses which lookup IsMemberSelected runs, so only the field that matches the flag is
        /// ever read.
        /// </summary>
        private readonly bool isSheetComboBox;

        public ComboBoxTemplateSelector(IReadOnlyCollection<IHeaderElement> collection)
        {
            this.headers = collection;
            this.isSheetComboBox = false;
        }

        public ComboBoxTemplateSelector(IEnumerable<IAddress> allContexts)
        {
            this.allContexts = allContexts;
            this.isSheetComboBox = true;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = new DataTemplate();
            var factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);

            // The hard cast requires every item to be an IMemberElement; an item of another type
            // throws here.
            if (this.IsMemberSelected((IMemberElement)item))
            {
                factory.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            }

            // The binding path is relative to the item, so the text comes from the item's own
            // PresentationLabel.
            factory.SetBinding(TextBlock.TextProperty, new Binding("PresentationLabel"));
            template.VisualTree = factory;
            return template;
        }

        private bool IsMemberSelected(IMemberElement member)
        {
            return this.isSheetComboBox
                       ? this.IsSheetMemberSelected(
                             member,
                             this.allContexts)
                       : this.IsHeaderMemberSelected(
                             member, 
                             this.headers); 
        }

        private bool IsSheetMemberSelected(IMemberElement member, IEnumerable<IAddress> allContexts)
        {
            // Each address is enumerated as a sequence of headers and only semi-open ones are
            // checked; a match in any single address is enough. Example: with two addresses, where
            // only the second holds a semi-open header whose SelectedMember equals the item, the
            // result is true.
            return
                allContexts.Any(
                    context =>
                        context.Where(
                            header =>
                                header is ISemiOpenHeaderElement)
                               .Any(
                            header =>
                                ((ISemiOpenHeaderElement)header).SelectedMember != null
                                && ((ISemiOpenHeaderElement)header).SelectedMember.Equals(member)));
        }

        private bool IsHeaderMemberSelected(IMemberElement member, IReadOnlyCollection<IHeaderElement> headers)
        {
            // Only the first-child chain of each root is followed. For a root with children A and
            // B, the root is checked, then A and A's first child, but never B.
            foreach (var header in headers)
            {
                var element = header;
                // The walk ends at the first element that is not semi-open, or when Children is
                // empty and FirstOrDefault gives null.
                while (element is ISemiOpenHeaderElement)
                {
                    var semiOpenElement = element as ISemiOpenHeaderElement;
                    if (semiOpenElement.SelectedMember != null && semiOpenElement.SelectedMember.Equals(member))
                    {
                        return true;
                    }

                    element = semiOpenElement.Children.FirstOrDefault();
                }
            }

            // Reached when no header chain holds the member, including when headers is empty.
            return false;
        }
    }
}
