/*
 * Checks the menu calls that add, enable, rename and check menu items, and how the Edit menu's
 * item states follow the view's current item. The first test builds a Tools menu through `Module1`
 * and reads it back from the form's `MenuStrip`. The theory opens the Edit menu by mouse after
 * setting the current item and lists which of the ids 5101 to 5107 end up enabled.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class MenuTests
{
    [Fact]
    public void TheViewsMenuCallsBuildAndChangeTheMenuBar()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200"))
        {
            // The new top-level menu goes after the two existing ones, File and Edit.
            Module1.NWFViewAddMenu(s.view, FormsHelp.strings("Tools"), 6000);
            Module1.NWFViewAddMenuItem(s.view, 6000, FormsHelp.strings("Sort"), 6001);
            Module1.NWFViewAddMenuSeparator(s.view, 6000);
            Module1.NWFViewAddMenuItem(s.view, 6000, FormsHelp.strings("Count"), 6002);
            // `NWFViewEnableMenu` picks a top-level menu by its position, so 2 is Tools. Items are
            // found by their own ids.
            Module1.NWFViewEnableMenu(s.view, 2, false);
            Module1.NWFViewEnableMenuItem(s.view, 6002, false);
            Module1.NWFViewChangeMenuItemText(s.view, 6001, FormsHelp.strings("Sort Up"));
            Module1.NWFViewCheckMenuItem(s.view, 6001, true);
            MenuStrip strip = s.form.getMenu().getMenuStrip();
            ToolStripMenuItem tools = (ToolStripMenuItem)strip.Items[2];
            Assert.Equal(new[] { "File", "Edit", "Tools" }, strip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.False(tools.Enabled);
            Assert.Equal(new[] { "Sort Up", "", "Count" }, tools.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.IsType<ToolStripSeparator>(tools.DropDownItems[1]);
            Assert.True(((ToolStripMenuItem)tools.DropDownItems[0]).Checked);
            Assert.False(tools.DropDownItems[2].Enabled);
            tools.DropDownItems[0].PerformClick();
            // Clicking a menu item reports "menu" followed by its id.
            Assert.Equal("menu 6001", s.events());
        }
    }

    /// <summary>An item that has selected text to copy.</summary>
    private class CopyableItem : NWFNullItem
    {
        public CopyableItem(NWFView* view) : base(view, null) { }
        public override bool canCopySelectedText() { return true; }
    }

    [Theory]
    [InlineData(0, "5101 5102 5103 5104 5105 5106 5107")]
    [InlineData(1, "")]
    [InlineData(2, "5103")]
    public void OpeningTheMenuBarSetsTheEditMenuForTheCurrentItem(int current, string enabled)
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=9 name=field rect=10,10,200,30",
            "item type=4 name=check rect=10,40,200,60"))
        {
            s.show();
            // For index 2 the current item is a fresh `CopyableItem` rather than one of the
            // screen's items.
            Module1.NWFViewSetCurrentItem(s.view, current < 2 ? s.item(current) : new CopyableItem(s.view));
            NWFMenu menu = s.form.getMenu();
            ToolStripItem edit = menu.getMenuStrip().Items[1];
            MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, edit.Bounds.X + 2, edit.Bounds.Y + 2, 0);
            // A move and then a press over the Edit entry open its drop-down, which is what brings
            // the item states up to date.
            FormsHelp.on(menu.getMenuStrip(), "OnMouseMove", at);
            FormsHelp.on(menu.getMenuStrip(), "OnMouseDown", at);
            string on = string.Join(" ", Enumerable.Range(5101, 7).Where(id => ((ToolStripItem)menu.getItemById(id)).Enabled));
            ((ToolStripMenuItem)edit).HideDropDown();
            Assert.Equal(enabled, on);
        }
    }
}
