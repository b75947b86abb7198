/*
 * Builds the row of sheet (Z axis) selectors shown above a table, and turns the chosen values into
 * a context event. GenerateSheetsPanel walks the table's sheet header chain from the top. For each
 * open or semi-open axis it adds one labelled combo box column, then ends with an apply button.
 * Every combo box is kept in allCombos, which the apply handler checks before publishing a
 * SheetContextAppliedEvent. Any selection change disables the table data grid.
 */
using VELMELIN.RTK.ViewStructure.Builder.Helpers;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Controls.Custom;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using CommonServiceLocator;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using log4net;

namespace VELMELIN.RTP.WPF.Controls.Generators
{
    internal class SheetsPanelGenerator
    {
        /// <summary>
        /// Filled during generation and read again on every apply click. It is not cleared at the
        /// start of GenerateSheetsPanel.
        /// </summary>
        private List<HeaderElementComboBox> allCombos = new List<HeaderElementComboBox>();

        private Dictionary<string, ComboBox> closedCombos;

        private ITableManager tableManager;

        private IControlManager controlManager;

        /// <summary>
        /// Values for open axes, keyed by axis code. Rebuilt from the current sheet contexts on
        /// each generation.
        /// </summary>
        private Dictionary<string, List<string>> openValues;

        private OpenAxisComboBoxFactory openAxisComboFactory;

        private SemiOpenAxisComboBoxFactory semiOpenAxisComboFactory;

        private SheetsGeneratorHelpers sheetGeneratorHelpers;

        private readonly ILog logger;

        public SheetsPanelGenerator(ITableManager tableManager, IControlManager controlManager)
        {
            logger = LogManager.GetLogger(typeof(SheetsPanelGenerator));

            openAxisComboFactory = new OpenAxisComboBoxFactory();
            semiOpenAxisComboFactory = new SemiOpenAxisComboBoxFactory();
            sheetGeneratorHelpers = new SheetsGeneratorHelpers();

            this.tableManager = tableManager;
            this.controlManager = controlManager;
        }

        /// <summary>
        /// Returns an empty Grid when the table has no sheet headers or no combo box was produced.
        /// </summary>
        public Grid GenerateSheetsPanel()
        {
            logger.Debug("Z Axis combo boxes generation started...");

            ITableStructure tableStructure = tableManager.TableStructure;

            openValues = sheetGeneratorHelpers.GetOpenValues(tableManager.GetAllSheetContext());

            closedCombos = new Dictionary<string, ComboBox>();

            Grid grid = new Grid();

            var headerElements = tableStructure.Sheets;

            if (!headerElements.Any())
            {
                return grid;
            }

            // Also tells the apply button which column to use. With two axes, the stacks land in
            // columns 0 and 1 and the button in column 2.
            int buttonColumnIndex = 0;

            // Only the first element of each level is used. After building its column the loop
            // moves down into that element's Children, so the walk follows a single path through
            // the header tree. It ends when a level is empty or starts with a closed header.
            while (headerElements.Any())
            {
                var stack = new StackPanel();
                Grid.SetColumn(stack, buttonColumnIndex++);
                stack.Margin = new Thickness(0, 5, 15, 5);

                var label = new Label();
                stack.Children.Add(label);

                if (headerElements.First() is ISemiOpenHeaderElement)
                {
                    var headerElement = headerElements.First() as ISemiOpenHeaderElement;
                    label.Content = headerElement.CurrentLanguageLabel + " (" + headerElement.Code + ")";

                    var combo = semiOpenAxisComboFactory.Get(headerElement, tableManager);
                    stack.Children.Add(combo);
                    combo.SelectionChanged += (s, e) => BlockDataGrid(s, e, controlManager);
                    allCombos.Add(combo);
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                    grid.Children.Add(stack);

                    headerElements = headerElement.Children;
                    logger.Debug($"Generated combo box for semi open axis {headerElement.Code}");
                }
                else if (headerElements.First() is IOpenHeaderElement)
                {
                    var headerElement = headerElements.First() as IOpenHeaderElement;
                    label.Content = headerElement.CurrentLanguageLabel + " (" + headerElement.Code + ")";

                    // The factory gets null when the axis code has no entry in openValues.
                    var combo = openAxisComboFactory.Get(headerElement, tableManager, openValues.ContainsKey(headerElement.Code) ? openValues[headerElement.Code] : null);
                    stack.Children.Add(combo);
                    combo.SelectionChanged += (s, e) => BlockDataGrid(s, e, controlManager);

                    allCombos.Add(combo);

                    headerElements = headerElement.Children;

                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                    grid.Children.Add(stack);

                    logger.Debug($"Generated combo box for open axis {headerElement.Code}");
                }
                else if (headerElements.First() is IClosedHeaderElement)
                {
                    // A closed header ends the walk. Closed sheet headers are gathered separately
                    // when Set context is pressed.
                    break;
                }
            }

            // Extra column that holds the apply button, one past the last combo column.
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            var applyButton = new Button { Content = "Set context" };
            // Pink marks a context that has not been applied yet. A successful click turns it
            // white.
            applyButton.Background = Brushes.Pink;
            applyButton.Margin = new Thickness(5, 5, 10, 5);
            applyButton.Height = 23;
            applyButton.Width = 80;
            applyButton.VerticalAlignment = VerticalAlignment.Bottom;
            applyButton.HorizontalAlignment = HorizontalAlignment.Left;
            applyButton.Click += ApplyButtonClick;
            Grid.SetColumn(applyButton, buttonColumnIndex);

            grid.Children.Add(applyButton);

            if (!allCombos.Any())
            {
                return new Grid();
            }

            return grid;
        }

        private void ApplyButtonClick(object sender, RoutedEventArgs e)
        {
            // SelectedIndex -1 means nothing is chosen. If any combo is unset, the user sees a
            // message and no event is sent.
            if (!allCombos.All(com => com.SelectedIndex != -1))
            {
                CustomMessageBox box = new CustomMessageBox((new ServiceLocatorHelper().MessageProvider).GetMessageStructure("SheetsPanelGenerator_NotAllZSelected"));
                box.Show();
                logger.Debug("Not all z axis values selected!");
                return;
            }

            (sender as Button).Background = Brushes.White;

            // Closed sheet headers come from the full sheet list, not from the path the combos
            // followed. They travel in the event with the combo boxes.
            List<IClosedHeaderElement> closedSheetHeaders = new TableStructureHelpers().GetClosedHeaderSheetElements(tableManager.TableStructure.Sheets);

            SheetContextAppliedEvent sheetContextAppliedEvt = new SheetContextAppliedEvent(tableManager, controlManager, allCombos, logger, closedSheetHeaders, null);
            // The event bus is resolved from the service locator on each click, and the event is
            // published there.
            ServiceLocator.Current.GetInstance<VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus>().PublishEvent(sheetContextAppliedEvt);
        }
        /// <summary>
        /// Attached to every combo's SelectionChanged. It disables the data grid once the sheet
        /// choice changes, and nothing in this method enables it again. If no data grid exists, it
        /// does nothing.
        /// </summary>
        private void BlockDataGrid(object sender, SelectionChangedEventArgs e, IControlManager controlManager) 
        {
            if (controlManager.TableDataGrid != null)
            {
                controlManager.TableDataGrid.IsEnabled = false;
            }
        }
    }
}
