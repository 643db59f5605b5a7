/*
 * Provides a screen item with no behavior: every overridden method either does nothing or reports
 * zero, so the item has no size, text or position.
 */
using System;
using System.Windows.Forms;

internal partial class NWFNullItem : NWFViewItem
{
    //
    // Unused:
    //

    public override void initializeControl() { }
    public override void hide() { }
    public override void show() { }

    //
    // Implementation:
    //

    public override unsafe void getRect(tagRECT *box) { }
    public override unsafe void move(tagRECT *box) { }
    public override int measureHeight(Int32 desiredLines) { return 0; }
    public override int measureWidth() { return 0; }
    public override unsafe void getTrueDimensions(tagRECT *dimensions) { }
    public override unsafe void setText(std.wstring *text) { }

    /// <summary>
    /// Each call returns a new Control that is attached to nothing, so no two calls share an
    /// instance.
    /// </summary>
    public override Control getControl() { return new Control(); }
}
