using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// What an item needs from the window, pane or picture it is placed in. Rectangles are in view
/// coordinates, below the menu bar.
/// </summary>
internal interface ControlContainer
{
    void addControl(Control control);
    void removeControl(Control control);
    unsafe void moveControl(Control control, tagRECT* box);
    unsafe void getControlRect(Control control, tagRECT* box);
    Control.ControlCollection getControlCollection();
}

/// <summary>
/// Places the children of a pane or picture: their rectangles are in view coordinates, and
/// origin is where the container's client area starts in view coordinates.
/// </summary>
internal static class ContainedControls
{
    public static unsafe void move(Control child, tagRECT* box, Point origin)
    {
        child.SetBounds(box->left - origin.X, box->top - origin.Y, box->right - box->left, box->bottom - box->top);
    }

    public static unsafe void getRect(Control child, tagRECT* box, Point origin)
    {
        box->left = origin.X + child.Left;
        box->top = origin.Y + child.Top;
        box->right = box->left + child.Width;
        box->bottom = box->top + child.Height;
    }
}
