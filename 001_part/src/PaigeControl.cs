using System;
using System.Windows.Forms;

/// <summary>
/// The rich-document pane.
/// </summary>
internal class PaigeControl : Control
{
    public unsafe PaigeControl(NWFView* view, int mode) { }
    public void registerControl(int itemId) { throw new NotImplementedException(); }
    public void setPaigeProperties() { throw new NotImplementedException(); }
    public unsafe void setPaigeContent(std.ag* pml, bool isPrintPreview) { throw new NotImplementedException(); }
    public void refreshWithPrintOptions() { throw new NotImplementedException(); }
    public void shutdownNativeControl() { throw new NotImplementedException(); }
    public int getTextHeight() { throw new NotImplementedException(); }
    public int getTextNumLines() { throw new NotImplementedException(); }
    public bool canCopySelectedText() { throw new NotImplementedException(); }
    public void copy() { throw new NotImplementedException(); }
}
