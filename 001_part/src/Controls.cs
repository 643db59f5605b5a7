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
    /// <summary>Records the collection's default button (if any) with the window that holds it.</summary>
    public static void updateHasDefaultButton(this Control.ControlCollection controls)
    {
    }
}
