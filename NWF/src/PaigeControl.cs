using System;
using System.Windows.Forms;

/// <summary>
/// The rich-document pane. A read-only RichTextBox stands in for the native rich-text engine: the
/// PML content is shown as the text it is, and height, line count, selection and copy come from
/// that box.
/// </summary>
internal class PaigeControl : Control
{
    private readonly RichTextBox box = new RichTextBox();

    /// <summary>The view and mode configured the native engine; the stand-in box needs neither.</summary>
    public unsafe PaigeControl(NWFView* view, int mode)
    {
        box.ReadOnly = true;
        box.Dock = DockStyle.Fill;
        Controls.Add(box);
    }

    /// <summary>The native engine reported its events under the item's id; the box reports none.</summary>
    public void registerControl(int itemId) { }

    /// <summary>The box's properties are set when it is made.</summary>
    public void setPaigeProperties() { }

    /// <summary>Shows the content; a print preview shows the same text.</summary>
    public unsafe void setPaigeContent(std.wstring* pml, bool isPrintPreview)
    {
        box.Text = StringConverter.convert(pml);
    }

    public void refreshWithPrintOptions()
    {
        Refresh();
    }

    public void shutdownNativeControl()
    {
        box.Dispose();
    }

    /// <summary>
    /// Under Mono the box lays its text out only once it has a window handle, so the measures make
    /// one first (on Windows, asking the box for a position makes it).
    /// </summary>
    private void layOut()
    {
        IntPtr handle = box.Handle;
    }

    /// <summary>From the top of the first line to the bottom of the last, with the box's border and
    /// its margin of a pixel above and below the text, so that a control this high shows all of
    /// its text; 0 without text.</summary>
    public int getTextHeight()
    {
        layOut();
        if (box.TextLength == 0)
        {
            return 0;
        }
        return box.GetPositionFromCharIndex(box.TextLength - 1).Y - box.GetPositionFromCharIndex(0).Y + box.Font.Height
            + box.Height - box.ClientSize.Height + 2;
    }

    /// <summary>The lines as the box shows them, wrapped lines included; 0 without text.</summary>
    public int getTextNumLines()
    {
        layOut();
        return box.TextLength == 0 ? 0 : box.GetLineFromCharIndex(box.TextLength - 1) + 1;
    }

    public bool canCopySelectedText()
    {
        return box.SelectionLength > 0;
    }

    public void copy()
    {
        box.Copy();
    }
}
