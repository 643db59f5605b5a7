using System;
using System.Windows.Forms;

/// <summary>
/// This class is used on systems where the window manager seems unable or unwilling to create
/// windows without draggable caption bars, and without the associated native system menu.
/// </summary>
/// <remarks>
/// It appears that some windows on some systems are created in a buggy way, such that dragging
/// is possible if the mouse pointer is within a few pixels of the correct edge of the window.
/// If dragging on such a window is noticed, then there are problems with the 
/// FormBorderStyle.FixedDialog style being ignored by the window manager.  This is almost
/// certainly a broken Lesstif window manager, and the solution is to specify
/// FormBorderStyle.FixedSingle and hide the control box (system menu).
/// </remarks>
internal class NWFDialogFormWithoutCaptionBar : NWFDialogForm, ControlContainer
{
    public unsafe NWFDialogFormWithoutCaptionBar(NWFView *view)
        : base(view)
    {
        Boolean constructed = false;
        try
        {
            // Hiding the control box removes the system menu, and the empty title leaves nothing
            // to show in a caption bar.
            ControlBox = false;
            Text = "";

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
}
