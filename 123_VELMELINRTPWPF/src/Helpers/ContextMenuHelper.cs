/*
 * Bundles what a table context menu works from: a code, its data type, the table manager, the menu
 * template and optional member elements, all fixed at construction.
 */
using System.Windows.Controls;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Helpers;

public class ContextMenuHelper
{
    public ContextMenuHelper(string code,
        DataType dataType,
        ITableManager tableManager,
        ControlTemplate menuTemplate,
        List<IMemberElement> memberElements = null)
    {
        Code = code;
        DataType = dataType;
        // Stays null when no member elements are passed.
        MemberElements = memberElements;
        TableManager = tableManager;
        MenuTemplate = menuTemplate;
    }

    public string Code { get; }

    public DataType DataType { get; }

    /// <summary>
    /// The only settable member; it is null until assigned.
    /// </summary>
    public List<ListViewItem> OldItems { get; set; }

    public List<IMemberElement> MemberElements { get; }

    public ITableManager TableManager { get; }

    public ControlTemplate MenuTemplate { get; }
}
