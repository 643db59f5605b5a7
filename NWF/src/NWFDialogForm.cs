using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Dialog forms should be of the style FormBorderStyle.FIXED_SINGLE.
/// 
/// The problem with the BorderStyles is that not all Window Managers recognize all the
/// options that are offered.  In the end, there is no perfect solution, but FIXED_SINGLE
/// seems to provide the best cross platform support.
/// </summary>
internal class NWFDialogForm : NWFMainForm, ControlContainer
{
    /// <summary>
    /// If a property setter throws, the partly built form is disposed before the exception leaves
    /// the constructor.
    /// </summary>
    public unsafe NWFDialogForm(NWFView* view)
        : base(view)
    {
        Boolean constructed = false;
        try
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            KeyPreview = true;
            WindowState = FormWindowState.Normal;  // Make sure it has normal size

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                Dispose(true);
            }
        }
    }

    //
    // Form specific formatting.
    //
    protected override void addWindowMenu()
    {
    }

    /// <summary>
    /// Dialogs have no menu bar, so the menu offset used by the base class's coordinate conversions
    /// is zero.
    /// </summary>
    protected override int getWindowMenuHeight()
    {
        return 0;
    }

    protected override void setMinimumSize()
    {
    }

    protected override void closing(Object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    /// <summary>
    /// base.OnResize is not called, so Resize event handlers are not raised. The top panel is
    /// simply stretched over the whole client area.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        Rectangle r = this.ClientRectangle;
        topPanel.Bounds = r;
    }
}
