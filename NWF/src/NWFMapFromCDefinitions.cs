using System.Windows.Forms;

/// <summary>
/// The one bridge from the window to the application. Every user event goes through notify to the
/// callback the program registers, with the view, what happened, the item (or command) id and any
/// detail; what an item needs from the application (its drop-down list, the names to complete)
/// comes back the same way as the callback's result.
/// </summary>
internal static class NWFMapFromCDefinitions
{
    public unsafe delegate string[] ApplicationCallback(NWFView* view, string what, int id, string detail);

    public static ApplicationCallback application;

    public static bool showItemNameTooltips;

    public static unsafe string[] notify(NWFView* view, string what, int id, string detail)
    {
        ApplicationCallback callback = application;
        return callback != null ? callback(view, what, id, detail) : null;
    }

    public static unsafe NWFMainForm getMainForm(NWFView* view)
    {
        return Module1.NWFViewGetForm(view);
    }

    public static unsafe void itemEntered(NWFView* view, NWFViewItem item)
    {
        Module1.NWFViewSetCurrentItem(view, item);
        notify(view, "entered", item.getItemID(), null);
    }

    public static unsafe void pressDefaultButton(NWFView* view)
    {
        IButtonControl button = getMainForm(view).getDefaultButton();
        if (button != null)
        {
            button.PerformClick();
        }
    }
}
