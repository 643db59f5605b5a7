/*
 * These tests build NWF views from text specs through the Screen helper and check button-like
 * items: check boxes, radio buttons, graphic buttons and the image widgets. They act on the
 * WinForms control each item creates, then read state back through the item or through
 * Screen.events(), which returns the events recorded since its last call, one per line. Popup
 * menus are fed wide strings that Module1 allocates and StringConverter fills, which is why the
 * class is unsafe.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class ButtonItemTests
{
    /// <summary>
    /// A 400 by 300 window of kind 0, shared by the tests that follow.
    /// </summary>
    const string Window = "window kind=0 width=400 height=300";

    [Fact]
    public void CheckBoxShowsItsTemplateAndReportsClicks()
    {
        using (Screen s = new Screen(Window, "item type=4 name=check rect=10,10,200,30 mText=Check mChecked=true mFontSizeWithoutMod=12"))
        {
            CheckBox box = (CheckBox)s.item(0).getControl();
            Assert.Equal("Check", box.Text);
            Assert.Equal(12, box.Font.Size);
            Assert.True(s.item(0).getState());
            // The click toggles the check from true to false and reports "changed" before
            // "clicked" for item 0.
            FormsHelp.on(box, "OnClick", EventArgs.Empty);
            Assert.False(s.item(0).getState());
            Assert.Equal("changed 0\nclicked 0", s.events());
        }
    }

    [Fact]
    public void RadioButtonSetClearsOnlyItsGroup()
    {
        using (Screen s = new Screen(Window,
            "item type=5 name=a1 rect=10,10,200,30 mText=A1 mGroup=A mChecked=true",
            "item type=5 name=a2 rect=10,40,200,60 mText=A2 mGroup=A",
            "item type=5 name=b1 rect=10,70,200,90 mText=B1 mGroup=B mChecked=true"))
        {
            // Checking a2 clears a1 in group A; b1 is in group B and stays checked.
            s.item(1).setState(true);
            Assert.Equal(new[] { false, true, true }, new[] { s.item(0).getState(), s.item(1).getState(), s.item(2).getState() });
        }
    }

    /// <summary>
    /// Renders the control into a bitmap of its own size so single pixels can be compared; the
    /// caller receives the bitmap.
    /// </summary>
    static Bitmap Shot(Control control)
    {
        Bitmap shot = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(shot, new Rectangle(0, 0, control.Width, control.Height));
        return shot;
    }

    /// <summary>
    /// Reads ToolStripManager's private static list of weak references to all tool strips and
    /// returns the last visible NWFContextMenuStrip. Last throws if no such menu is visible.
    /// </summary>
    static NWFContextMenuStrip ShownMenu()
    {
        List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager)
            .GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        return strips.Select(w => w.Target).OfType<NWFContextMenuStrip>().Last(m => m.Visible);
    }

    [Fact]
    public void GraphicButtonShowsItsImagesAndItsPopupMenu()
    {
        using (Screen s = new Screen(Window, "item type=1 name=names rect=10,10,70,34 hbitmapU=4000 hbitmapDisabled=4001"))
        {
            s.show();
            NWFViewItem button = s.item(0);
            // The rect 10,10,70,34 gives 70 - 10 = 60 wide and 34 - 10 = 24 high.
            Assert.Equal(new[] { 60, 24 }, new[] { button.measureWidth(), button.measureHeight(0) });
            Assert.Equal(Color.FromArgb(200, 220, 245), Shot(button.getControl()).GetPixel(10, 10));
            button.deactivate();
            // deactivate switches the button to the hbitmapDisabled image, so the sampled pixel
            // changes.
            Assert.Equal(Color.Gainsboro.ToArgb(), Shot(button.getControl()).GetPixel(10, 10).ToArgb());
            // The button is enabled again before PerformClick so the click goes through.
            button.activate();
            ((Button)button.getControl()).PerformClick();
            Assert.Equal("clicked 0", s.events());
            // Two wstring slots for StringConverter.assign to fill with the menu entries.
            std.wstring* entries = (std.wstring*)Module1.calloc(2, (uint)sizeof(std.wstring));
            StringConverter.assign(entries, "Add");
            StringConverter.assign(entries + 1, "Remove");
            button.showPopupMenu(FormsHelp.strings("Names"), entries, 2);
            NWFContextMenuStrip menu = ShownMenu();
            Assert.Equal(new[] { "Add", "Remove" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            menu.Items[1].PerformClick();
            Assert.Equal("popup Names 1", s.events());
            // Closing the menu keeps it from being found by ShownMenu in a later test.
            menu.Close();
        }
    }

    [Fact]
    public void GraphicTextButtonShowsTextAndImagesByState()
    {
        using (Screen s = new Screen(Window,
            "item type=13 name=ok rect=10,10,70,34 content=OK marginL=4 marginR=5 marginTop=2 marginBot=3 imageType=0 hbitmapU=4000 hbitmapDisabled=4001 hbitmapH=4001 colorTextFG=0x0000FF font=Serif fontSize=12",
            "item type=13 name=png rect=10,40,70,64 imageType=1 idPngU=4004 idPngD=4005"))
        {
            GraphicTextButton ok = (GraphicTextButton)s.item(0).getControl(), png = (GraphicTextButton)s.item(1).getControl();
            Assert.Equal("OK", ok.Text);
            Assert.Equal(new[] { 4, 5, 2, 3 }, new[] { ok.marginLeft, ok.marginRight, ok.marginTop, ok.marginBottom });
            // colorTextFG is read with its low byte as red: 0x0000FF gives the colour 255, 0, 0.
            Assert.Equal(Color.FromArgb(255, 0, 0), ok.ForeColor);
            Assert.Equal(12, ok.Font.Size);
            Assert.Equal(60, s.item(0).measureWidth());
            Assert.Same(ok.normalImage, ok.BackgroundImage);
            FormsHelp.on(ok, "OnMouseEnter", EventArgs.Empty);
            Assert.Same(ok.hoverImage, ok.BackgroundImage);
            // Pressing the button puts back the normal image in place of the hover image.
            FormsHelp.on(ok, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Same(ok.normalImage, ok.BackgroundImage);
            ok.Enabled = false;
            Assert.Same(ok.disabledImage, ok.BackgroundImage);
            Assert.Equal(40, s.item(1).measureWidth());
            // NotifyDefault(true) switches the PNG button to its default image, the one from
            // idPngD.
            png.NotifyDefault(true);
            Assert.Same(png.defaultImage, png.BackgroundImage);
            Assert.Equal(Color.FromArgb(180, 225, 180), Shot(png).GetPixel(10, 10));
            png.PerformClick();
            Assert.Equal("clicked 1", s.events());
        }
    }

    [Fact]
    public void WidgetsShowTheirImagesAndTheDateChosenReachesTheApplication()
    {
        using (Screen s = new Screen(Window,
            "item type=15 name=address rect=10,10,70,34 hbitmapU=4000",
            "item type=17 name=names rect=10,40,70,64 hbitmapU=4000",
            "item type=21 name=date rect=10,70,70,94 hbitmapU=4000"))
        {
            s.show();
            for (int id = 0; id < 3; id++)
            {
                tagRECT r;
                s.item(id).getTrueDimensions(&r);
                // Each widget measures 60 by 24, and the bottom of its true dimensions is the
                // height 24, so that rectangle starts at 0.
                Assert.Equal(new[] { 60, 24 }, new[] { s.item(id).measureWidth(), r.bottom });
            }
            // Drains the events raised by show so that only the click is checked.
            s.events();
            ((Button)s.item(0).getControl()).PerformClick();
            Assert.Equal("clicked 0", s.events());
            ((Button)s.item(2).getControl()).PerformClick();
            ToolStripDropDown popup = (ToolStripDropDown)typeof(NWFDateWidgetItem)
                .GetField("popup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.item(2));
            Assert.True(popup.Visible);
            MonthCalendar calendar = (MonthCalendar)((ToolStripControlHost)popup.Items[0]).Control;
            // The calendar in the date widget's popup starts on today's date.
            Assert.Equal(DateTime.Today, calendar.SelectionStart);
            DateTime day = new DateTime(2024, 3, 5);
            FormsHelp.on(calendar, "OnDateSelected", new DateRangeEventArgs(day, day));
            // Choosing a date reports it as year-month-day followed by the item index 2, and
            // closes the popup.
            Assert.Equal("date 2024-03-05 2", s.events());
            Assert.False(popup.Visible);
        }
    }
}
