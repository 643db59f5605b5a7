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
