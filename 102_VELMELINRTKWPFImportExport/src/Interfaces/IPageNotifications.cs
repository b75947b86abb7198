namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

/// <summary>
/// Lets a wizard page run setup before and after it is shown.
/// </summary>
public interface IPageNotifications
{
    /// <summary>
    ///  This is triggered when the page is about to appear.
    /// </summary>
    void PageWillAppear();

    /// <summary>
    /// This is triggered after the page depicted page has appeared.
    /// </summary>
    void PageDidAppear();
}
