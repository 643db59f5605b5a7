using System;
using System.Drawing;
using System.Windows.Forms;

internal partial class NWFMainForm
{
    private IButtonControl defaultButton;

    public unsafe NWFMainForm(NWFView* view)
    {
        this.view = view;
        toolTip = new ToolTip();
        addWindowMenu();
        addTopPanel();
        addNoFocusControl();
        registerEventHandlers();
        setMinimumSize();
    }

    public IButtonControl getDefaultButton()
    {
        return defaultButton;
    }

    public void setDefaultButton(IButtonControl button)
    {
        defaultButton = button;
    }

    protected virtual void setMinimumSize()
    {
    }

    /// <summary>Tells the application the window is closing.</summary>
    protected virtual unsafe void closing(Object sender, System.ComponentModel.CancelEventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "closing", -1, null);
    }

    private unsafe void handlePopupMenuSelection(object sender, MenuClickEventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "popup", e.menuId, e.eventPrefix);
    }
}
