/*
 * Tests for the forms an NWF view creates: the main window's menu bar and top panel, dialog
 * borders and control boxes, tooltips, the default button, parking of the focus, and popup menus
 * on the window. Each test builds a Screen from a window spec and item specs and drives the view
 * through Module1's NWFView functions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class FormsTests
{
    [Fact]
    public void MainWindowHasTheMenuBarWithTheTopPanelUnderIt()
    {
        using (Screen s = new Screen("window kind=0 title=Main width=400 height=300",
            "item type=4 name=check rect=10,10,200,30 toolTip=\"Tick me\""))
        {
            s.show();
            s.events();
            NWFMainForm form = s.form;
            int menuHeight = form.getMenu().getHeight();
            Assert.Same(form, form.getMenu().getMenuStrip().Parent);
            // The top panel starts just under the menu strip and keeps the full 400 by 300 size.
            Assert.Equal(new Rectangle(0, menuHeight, 400, 300), form.getTopPanel().Bounds);
            Assert.Equal("Tick me", form.getToolTipProvider().GetToolTip(s.item(0).getControl()));
            Module1.NWFViewSuspendDrawing(s.view);
            Module1.NWFViewResumeDrawing(s.view);
            tagRECT tiny = new tagRECT { right = 50, bottom = 20 };
            // A 50 by 20 rectangle is asked for, yet the form is expected to stay at least 200 by
            // 100.
            Module1.NWFViewSetWindowRect(s.view, &tiny);
            Assert.True(form.Width >= 200 && form.Height >= 100, form.Size.ToString());
            Module1.NWFViewClose(s.view);
            // Closing the main window reports "closing" with -1.
            Assert.Equal("closing -1", s.events());
        }
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void DialogsHaveNoMenuBarAndShowItemNamesAsTooltipsWhenAsked(int kind, bool controlBox)
    {
        // A static switch that makes each item's name its tooltip; the finally block resets it so
        // later tests see it off, which relies on the tests not running in parallel.
        NWFMapFromCDefinitions.showItemNameTooltips = true;
        try
        {
            using (Screen s = new Screen("window kind=" + kind + " title=Dialog width=120 height=60",
                "item type=4 name=check rect=10,10,100,30"))
            {
                s.show();
                Assert.Null(s.form.getMenu());
                Assert.Equal(FormBorderStyle.FixedSingle, s.form.FormBorderStyle);
                // Kind 1 keeps the control box and kind 2 drops it; both have a fixed single
                // border and no menu.
                Assert.Equal(controlBox, s.form.ControlBox);
                Assert.Equal(new Rectangle(0, 0, 120, 60), s.form.getTopPanel().Bounds);
                Assert.Equal("check", s.form.getToolTipProvider().GetToolTip(s.item(0).getControl()));
                s.events();
                Module1.NWFViewClose(s.view);
                // Closing a dialog reports no event.
                Assert.Equal("", s.events());
            }
        }
        finally
        {
            NWFMapFromCDefinitions.showItemNameTooltips = false;
        }
    }

    [Fact]
    public void ReturnInAnItemPressesTheButtonWithADefaultImage()
    {
        using (Screen s = new Screen("window kind=1 width=300 height=200",
            "item type=13 name=ok rect=10,10,90,40 content=OK imageType=1 idPngU=3000 idPngD=3000",
            "item type=13 name=other rect=100,10,180,40 content=Other imageType=1 idPngU=3000",
            "item type=4 name=check rect=10,50,200,70"))
        {
            // Only "ok" has a default image (idPngD), so it becomes the form's default button.
            Assert.Same(s.item(0).getControl(), s.form.getDefaultButton());
            FormsHelp.on(s.item(2).getControl(), "OnKeyPress", new KeyPressEventArgs('x'));
            // An 'x' does nothing, while a '\r' in the check box presses the default button and
            // reports "clicked 0".
            FormsHelp.on(s.item(2).getControl(), "OnKeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal("clicked 0", s.events());
        }
    }

    [Fact]
    public void ClearingTheFocusParksItOnTheNoFocusControlUntilAnItemIsEntered()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=9 name=field rect=10,10,200,30"))
        {
            s.show();
            Control noFocus = s.form.getNoFocusControl();
            Module1.NWFViewClearFocus(s.view);
            Assert.Same(noFocus, s.form.ActiveControl);
            s.form.ActiveControl = s.item(0).getControl();
            // Entering an item takes the no-focus control out of the tab order, and the view then
            // reports that item as current.
            Assert.False(noFocus.TabStop);
            Assert.Same(s.item(0), Module1.NWFViewGetCurrentItem(s.view));
        }
    }

    [Fact]
    public void APopupMenuOnTheWindowReportsItsPrefixAndTheChosenIndex()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200"))
        {
            s.show();
            Module1.NWFViewShowPopupMenu(s.view, FormsHelp.strings("Names"), FormsHelp.strings("Ann", "Bob"), 2);
            NWFContextMenuStrip popup = FormsHelp.openPopup();
            Assert.Equal(new[] { "Ann", "Bob" }, popup.Items.Cast<ToolStripItem>().Select(i => i.Text));
            popup.Items[1].PerformClick();
            popup.Close();
            Assert.Equal("popup Names 1", s.events());
        }
    }
}
