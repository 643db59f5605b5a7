using System;
using System.Drawing;
using System.Windows.Forms;

internal partial class NWFMainForm
{
    private IButtonControl defaultButton;

    /// <summary>
    /// The menu bar is added before the top panel, which is placed under it.
    /// </summary>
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

    /// <summary>
    /// A fixed floor that keeps the menu bar in view when the user shrinks the main window; a
    /// smaller template size is raised to it. Dialogs have none.
    /// </summary>
    protected virtual void setMinimumSize()
    {
        MinimumSize = new Size(200, 100);
    }

    /// <summary>
    /// Keeps the top panel over the client area under the menu bar as the window is resized. It
    /// does not exist yet while the form is being constructed.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (topPanel != null)
        {
            int menuHeight = getWindowMenuHeight();
            topPanel.Bounds = new Rectangle(0, menuHeight, ClientSize.Width, ClientSize.Height - menuHeight);
        }
    }

    /// <summary>
    /// Tells the application the window is closing. The program's message loop ends with its main
    /// window.
    /// </summary>
    protected virtual unsafe void closing(Object sender, System.ComponentModel.CancelEventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "closing", -1, null);
    }

    /// <summary>The popup's prefix and the index of the chosen entry go to the application.</summary>
    private unsafe void handlePopupMenuSelection(object sender, MenuClickEventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "popup", e.menuId, e.eventPrefix);
    }
}
