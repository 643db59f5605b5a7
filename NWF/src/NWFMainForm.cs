using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

/// <summary>
/// This form is intended for use as the application's main window (what Windows calls the primary window).
/// </summary>
internal partial class NWFMainForm : Form, ControlContainer
{
    /// <summary>
    /// The Win32 message that turns repainting of a window on or off: a wParam of 0 turns it off
    /// and 1 turns it back on.
    /// </summary>
    private const UInt32 WM_SETREDRAW = 0x000B;

    [DllImport("user32.dll")]
    private static extern Int32 SendMessageW(Int32 hWnd, UInt32 msg, UInt32 wParam, Int32 lParam);

    //
    // Instance variables:
    //

    protected TopPanel topPanel;
    protected unsafe NWFView* view;
    protected Control noFocusControl;
    private int suspendDrawCounter = 0;

    /// <summary>
    /// Desktop main form's menu bar.
    /// </summary>
    private NWFMenu menu;

    /// <summary>
    /// Each NWFViewItem object may only generate a single tool tip so there's no need to support more than one
    /// simultaneous tool tip in this view hierarchy.
    /// </summary>
    private ToolTip toolTip;

    //
    // Defined methods:
    //

    /// <summary>
    /// This is an optimization that prevents controls from repainting for every change and addition.
    /// </summary>
    /// <see cref="resumeDrawing()"></see>
    public unsafe void suspendDrawing()
    {
        if (suspendDrawCounter == 0)
        {
            SendMessageW((Int32)topPanel.Handle, WM_SETREDRAW, 0, 0);
        }
        suspendDrawCounter++;
    }

    /// <summary>
    /// An unpaired resume drives the counter below zero, and then no later resume reaches zero to
    /// turn repainting back on.
    /// </summary>
    public unsafe void resumeDrawing()
    {
        if (--suspendDrawCounter == 0)
        {
            SendMessageW((Int32)topPanel.Handle, WM_SETREDRAW, 1, 0);
            // While redraw was off, invalidations were dropped, so a full refresh is needed to
            // paint the changes made in between.
            this.Refresh();
        }
    }

    /// <summary>
    /// Screen coordinates start below the menu bar, so the menu height is taken off the client
    /// area. For example, a 600-high client area with a 24-high menu gives a bottom of 576.
    /// </summary>
    public virtual unsafe void getWindowRect(tagRECT *bounds)
    {
        int menuHeight = getWindowMenuHeight();
        bounds->left = 0;
        bounds->top = 0;
        bounds->bottom = this.ClientSize.Height - menuHeight;
        bounds->right = this.ClientSize.Width;
    }

    public virtual unsafe void setWindowRect(tagRECT *bounds)
    {
        int menuHeight = getWindowMenuHeight();
        Size size = new Size(bounds->right - bounds->left, (bounds->bottom - bounds->top) + menuHeight);
        this.ClientSize = size;
    }

    /// <summary>
    /// Index 0 puts the new control at the top of the z-order, so controls added later are drawn
    /// over earlier ones.
    /// </summary>
    public virtual void addControl(Control control)
    {
        this.Controls.Add(control);
        this.Controls.SetChildIndex(control, 0);
        this.Controls.updateHasDefaultButton();
    }

    public virtual void removeControl(Control control)
    {
        this.Controls.Remove(control);
    }
    
    /// <summary>
    /// The box is in screen coordinates, so the menu height is added to top to get form
    /// coordinates. getControlRect takes it away again, so the two stay inverse.
    /// </summary>
    public virtual unsafe void moveControl(Control control, tagRECT *box)
    {
        int menuHeight = this.getWindowMenuHeight();
        control.SetBounds(box->left, box->top + menuHeight, box->right - box->left, box->bottom - box->top);
    }

    public virtual unsafe void getControlRect(Control control, tagRECT *box)
    {
        int menuHeight = this.getWindowMenuHeight();
        box->left = control.Left;
        box->right = control.Left + control.Width;
        box->top = control.Top - menuHeight;
        box->bottom = control.Top + control.Height - menuHeight;
    }

	public virtual Control.ControlCollection getControlCollection()
	{
		return this.Controls;
	}

	public void setTooltipText(Control control, String s)
	{
        // Comparing first means setting the same text again costs no Windows call.
        if (s != toolTip.GetToolTip(control))     // This optimization allows unlimited calls to this method without overwhelming Windows API by setting only those tooltips that deviate from what's already set
        {
            toolTip.SetToolTip(control, s);
        }   
	}

    public ToolTip getToolTipProvider() 
	{
		return toolTip;
	}

	public void resetToolTipProvider()
	{
        if (toolTip != null)
        {
            toolTip.RemoveAll();
        }
    }

	//
	// Semi-Public methods:
	//

    public unsafe void showPopupMenu(std.wstring* eventPrefix, std.wstring* menuItems, Int32 cntItems)
    {
        // Each popup item gets its position in the list as its index, and a selection raises an
        // event with the prefix passed in.
        NWFContextMenuStrip contextMenu =
            new NWFContextMenuStrip(StringConverter.convert(eventPrefix));

        for (int i = 0; i < cntItems; i++)
        {
            contextMenu.addMenuItem(StringConverter.convert(&menuItems[i]), i);
        }
        contextMenu.MenuClick += new MenuClickEventHandler(handlePopupMenuSelection);
        Point p = Cursor.Position;
        Point p2 = PointToClient(p);
        contextMenu.Show(this, p2.X, p2.Y);
    }

    public NWFMenu getMenu()
    {
        return menu;
    }

    public TopPanel getTopPanel()
    {
        return topPanel;
    }

    public Control getNoFocusControl()
    {
        return noFocusControl;
    }

    protected virtual int getWindowMenuHeight()
    {
        return menu.getHeight();
    }

    protected virtual unsafe void addWindowMenu()
    {
        menu = new NWFMenu(view);
        addControl(menu.getMenuStrip());
    }

    protected virtual void addTopPanel()
    {
        topPanel = new TopPanel(this);
        // The top panel starts just under the menu bar but is given the form's full height.
        Rectangle r = new Rectangle(0, getWindowMenuHeight(), Width, Height);
        topPanel.Bounds = r;
        addControl(topPanel);
    }

    /// <summary>
    /// A zero-size, transparent button that can take focus without showing anything. It stays out
    /// of the tab cycle, and leaving it clears TabStop again if something turned it on.
    /// </summary>
    protected virtual void addNoFocusControl()
    {
        Button temp = new Button();
        noFocusControl = temp;
        temp.Width = 0;
        temp.Height = 0;
        temp.BackColor = Color.Transparent;
        addControl(temp);
        temp.TabIndex = 1000;
        temp.TabStop = false;
        temp.Leave += new EventHandler(noFocusItemLeave);
    }

    /// <summary>
    /// When the window is minimized or maximized, the restore bounds are reported, so the saved
    /// size is the normal-state size.
    /// </summary>
    protected virtual unsafe void getFullWindowRect(tagRECT *bounds) 
    {
        if (WindowState == FormWindowState.Normal)
        {
            bounds->bottom = Bounds.Bottom;
            bounds->top = Bounds.Top;
            bounds->left = Bounds.Left;
            bounds->right = Bounds.Right;
        }
        else
        {
            bounds->bottom = RestoreBounds.Bottom;
            bounds->top = RestoreBounds.Top;
            bounds->left = RestoreBounds.Left;
            bounds->right = RestoreBounds.Right;
        }
    }

    protected virtual void noFocusItemLeave(Object sender, EventArgs e)
    {
        noFocusControl.TabStop = false;
    }

    /// <summary>
    /// Give our main form responsibility for triggering application shutdown on window's close event.
    /// </summary>
    private void registerEventHandlers()
    {
        Closing += new System.ComponentModel.CancelEventHandler(closing);
    }
}
