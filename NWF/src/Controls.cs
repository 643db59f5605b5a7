using System;
using System.Drawing;
using System.Windows.Forms;

internal delegate void MenuClickEventHandler(object sender, MenuClickEventArgs e);

/// <summary>A menu item that carries the command id it reports.</summary>
internal class ToolStripMenuItemWithId : ToolStripMenuItem
{
    private int id;

    public ToolStripMenuItemWithId(int id, string text, EventHandler onClick)
        : base(text, null, onClick)
    {
        this.id = id;
    }

    public ToolStripMenuItemWithId(int id, string text, EventHandler onClick, Keys shortcutKeys)
        : base(text, null, onClick, shortcutKeys)
    {
        this.id = id;
    }

    public int getId()
    {
        return id;
    }
}

/// <summary>The background panel of a window, under its menu bar.</summary>
internal class TopPanel : Panel
{
    public TopPanel(NWFMainForm owner)
    {
        TabStop = false;
    }
}

internal static class ControlCollectionExtensions
{
    /// <summary>
    /// Records the collection's default button (if any) with the window that holds it: the first
    /// graphic text button that has a default image. It is told so, and the one it replaces is told
    /// it no longer is.
    /// </summary>
    public static void updateHasDefaultButton(this Control.ControlCollection controls)
    {
        NWFMainForm form = controls.Owner as NWFMainForm;
        if (form == null)
        {
            return;
        }
        foreach (Control control in controls)
        {
            GraphicTextButton button = control as GraphicTextButton;
            if (button != null && button.defaultImage != null)
            {
                IButtonControl previous = form.getDefaultButton();
                if (previous != null && previous != button)
                {
                    previous.NotifyDefault(false);
                }
                button.NotifyDefault(true);
                form.setDefaultButton(button);
                return;
            }
        }
    }
}
