/*
 * Checks pane items, which hold the items whose rectangles start inside them as child controls,
 * and scrolling panes. The first test checks parenting, relative placement and layout events. The
 * second grows a child past the pane so it can scroll, then steps the scroll value by line, by
 * page, by direct setting and by mouse wheel, checking the limits and the "scrolled" event.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class PaneItemTests
{
    [Fact]
    public void PaneHoldsItsChildrenAtTheirViewRectangles()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=28 name=pane rect=20,30,220,130",
            "item type=9 name=inside rect=30,40,130,60",
            "item type=4 name=outside rect=230,40,290,60 mText=Out",
            "item type=9 name=past rect=30,120,130,200"))
        {
            Control pane = s.item(0).getControl();
            Control child = s.item(1).getControl();
            // Items that start inside the pane are parented to its control, even "past", whose
            // bottom runs beyond the pane. "outside" stays on the form.
            Assert.Same(pane, child.Parent);
            Assert.Same(pane, s.item(3).getControl().Parent);
            Assert.Same(s.form, s.item(2).getControl().Parent);
            // The child's control position is relative to the pane: 30−20 and 40−30 give 10,10.
            // `FormsHelp.rect` still reports the view rectangle.
            Assert.Equal(new[] { 10, 10 }, new[] { child.Left, child.Top });
            Assert.Equal(new[] { 30, 40, 130, 60 }, FormsHelp.rect(s.item(1)));
            ((NWFPaneItem)s.item(0)).startListeningForLayoutEvents();
            pane.PerformLayout();
            Assert.Equal("layout 0", s.events());
        }
    }

    [Fact]
    public void ScrollingPaneScrollsByLineAndPageWithinItsRange()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=29 name=pane rect=10,10,210,110",
            "item type=9 name=tall rect=20,20,150,100 numLines=40"))
        {
            s.show();
            NWFViewItem pane = s.item(0);
            tagRECT tall = new tagRECT { left = 20, top = 20, right = 150, bottom = 600 };
            // Moving the child so its bottom is at 600 makes the content taller than the 100-pixel
            // pane, which turns on vertical scrolling.
            Module1.NWFViewMoveItem(s.view, 1, &tall);
            VScrollProperties bar = ((ScrollableControl)pane.getControl()).VerticalScroll;
            Assert.True(pane.isScrollingVertically());
            // `false` steps by a line (`SmallChange`) and `true` by a page (`LargeChange`), so one
            // of each gives their sum.
            pane.scrollDown(false);
            pane.scrollDown(true);
            Assert.Equal(bar.SmallChange + bar.LargeChange, pane.getVerticalScrollbarValue());
            // the child keeps its view rectangle while the pane is scrolled
            Assert.Equal(new[] { 20, 20, 150, 600 }, FormsHelp.rect(s.item(1)));
            // A page up and two line ups go one line past the top, and the value stops at 0.
            pane.scrollUp(true);
            pane.scrollUp(false);
            pane.scrollUp(false);
            Assert.Equal(0, pane.getVerticalScrollbarValue());
            // Ten page downs go past the end, and the value stops at `Maximum − LargeChange + 1`,
            // the largest value the scroll bar can reach.
            for (int i = 0; i < 10; i++)
                pane.scrollDown(true);
            Assert.Equal(bar.Maximum - bar.LargeChange + 1, pane.getVerticalScrollbarValue());
            pane.setVerticalScrollbarValue(30);
            Assert.Equal(30, pane.getVerticalScrollbarValue());
            // Pending events are drained so that only the wheel's event is read next.
            s.events();
            // `OnMouseWheel` is protected, so it is invoked through reflection. The wheel reports
            // "scrolled" with the new value and the pane's index.
            typeof(Control).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pane.getControl(), new object[] { new MouseEventArgs(MouseButtons.None, 0, 5, 5, 120) });
            Assert.Matches(@"^scrolled \d+ 0$", s.events());
        }
    }
}
