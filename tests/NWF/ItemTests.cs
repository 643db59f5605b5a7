/*
 * Builds test screens from template text and checks the WinForms control each item type produces.
 * Each test passes a `Screen` one window line and then item lines. `s.item(n)` returns the items
 * in template order. The test then inspects `getControl()` and calls item methods. `s.events()`
 * returns, newline-separated, the events the items reported since the last call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class ItemTests
{
    [Fact]
    public void StaticTextShowsItsTextInTheKindOfLabelItNeeds()
    {
        // Inside a template value, a doubled backslash reaches the parser as one backslash, so
        // `\r` in `mText` is turned into a line break. The label shows it as CRLF.
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=2 name=plain rect=10,10,200,50 mText=one\\rtwo mFont=Serif mFontSizeWithoutMod=14",
            "item type=2 name=cut rect=10,60,200,80 flags=8 mText=long",
            "item type=25 name=pic rect=10,100,200,200 mPngId=4004",
            "item type=2 name=over rect=20,110,100,130 mText=caption"))
        {
            Label plain = (Label)s.item(0).getControl();
            Assert.IsType<NoPaddingLabel>(plain);
            // The single `\r` from the template comes out as `\r\n` in the label text.
            Assert.Equal("one\r\ntwo", plain.Text);
            // The font size comes from `mFontSizeWithoutMod`.
            Assert.Equal(14, plain.Font.Size);
            // `FormsHelp.rect` reports the item's view rectangle in template coordinates, not the
            // control's own bounds.
            Assert.Equal(new[] { 10, 10, 200, 50 }, FormsHelp.rect(s.item(0)));
            // With `flags=8`, static text becomes an `AutoEllipsisLabel` instead of a
            // `NoPaddingLabel`.
            Assert.IsType<AutoEllipsisLabel>(s.item(1).getControl());
            // A text item whose rectangle lies over the picture becomes a `TransparentLabel` and
            // is parented to the picture control. Its reported rectangle stays in window
            // coordinates (20,110,100,130), not relative to the picture.
            Assert.IsType<TransparentLabel>(s.item(3).getControl());
            Assert.Same(s.item(2).getControl(), s.item(3).getControl().Parent);
            Assert.Equal(new[] { 20, 110, 100, 130 }, FormsHelp.rect(s.item(3)));
        }
    }

    [Fact]
    public void PicturesAndIconsShowTheirImages()
    {
        // The path is quoted in the template, so each backslash is doubled to survive the
        // template's escape handling.
        string file = Path.Combine(ImageFetcher.resourceFolder, "4005.png");
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=7 name=bmp rect=0,0,100,50 mBitmapId=4000",
            "item type=24 name=jpg rect=0,60,100,110 mJpegId=4003",
            "item type=25 name=png rect=0,120,100,170 mPngId=4004",
            "item type=25 name=file rect=0,180,100,230 mPngFile=\"" + file.Replace("\\", "\\\\") + "\"",
            "item type=6 name=icon rect=200,0,240,40 mIconId=4002",
            "item type=6 name=noicon rect=200,50,240,90 mIconId=4999"))
        {
            // The expected width and height of each of the six items, in template order. The icon
            // whose id has no resource still reports 32 by 32, the same as the icon that loads.
            int[][] sizes = { new[] { 60, 24 }, new[] { 48, 32 }, new[] { 40, 30 }, new[] { 40, 30 }, new[] { 32, 32 }, new[] { 32, 32 } };
            for (int i = 0; i < sizes.Length; i++)
            {
                tagRECT r;
                // `getTrueDimensions` fills a RECT whose right and bottom carry the image size.
                s.item(i).getTrueDimensions(&r);
                Assert.Equal(sizes[i], new[] { r.right, r.bottom });
            }
            Bitmap fromFile = (Bitmap)((PictureBox)s.item(3).getControl()).Image;
            // Reads a pixel of the image loaded from the PNG file to show that the file's
            // contents, not a resource, were used.
            Assert.Equal(Color.FromArgb(180, 225, 180), fromFile.GetPixel(10, 10));
        }
    }

    [Fact]
    public void EditFieldStartsWithItsTextAndTakesEditCommands()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=9 name=field rect=10,10,200,30 itemData=hello",
            "item type=10 name=checked rect=10,40,200,60"))
        {
            NWFViewItem field = s.item(0);
            TextBox box = (TextBox)field.getControl();
            Assert.Equal("hello", box.Text);
            // `setScreenField` replaces the text and reports a "changed n" event for the item's
            // index.
            field.setScreenField(FormsHelp.strings("set"));
            s.item(1).setScreenField(FormsHelp.strings("also"));
            Assert.Equal(new[] { "set", "also" }, new[] { box.Text, s.item(1).getControl().Text });
            Assert.Equal("changed 0\nchanged 1", s.events());
            // A text change made through `setScreenField` marks the field dirty.
            Assert.True(field.isDirty());
            // `appendLine` puts the new text on its own line, so the box holds "set", a line break
            // and "more", which `countLines` reports as 2.
            field.appendLine(FormsHelp.strings("more"));
            Assert.Equal(2, field.countLines());
            field.selectAll();
            // Cut empties the box and leaves its text on the clipboard. Pasting twice therefore
            // gives the text twice, joined with no break between the copies.
            field.cut();
            Assert.Equal("", box.Text);
            field.paste();
            field.paste();
            string twice = "set" + Environment.NewLine + "more" + "set" + Environment.NewLine + "more";
            Assert.Equal(twice, box.Text);
            field.selectAll();
            // Copy fills the clipboard and clear then empties the box without touching the
            // clipboard, so the following paste restores the doubled text.
            field.copy();
            field.clear();
            Assert.Equal("", box.Text);
            field.paste();
            Assert.Equal(twice, box.Text);
            // Undo reverts only the last paste, so the box returns to the empty state that
            // followed the clear.
            field.undo();
            Assert.Equal("", box.Text);
        }
    }

    [Fact]
    public void EditFieldKindsComeFromTheTemplate()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=9 name=lines rect=10,10,200,60 numLines=3",
            "item type=9 name=secret rect=10,70,200,90 flags=262144",
            "item type=9 name=fixed rect=10,100,200,120 flags=256"))
        {
            // Each field's kind comes from its template. `numLines` greater than one gives a
            // multiline, word-wrapping box. `flags=262144` gives a password box masked with `*`.
            // `flags=256` gives a read-only box with a vertical scroll bar.
            TextBox lines = (TextBox)s.item(0).getControl(), secret = (TextBox)s.item(1).getControl(), fixedBox = (TextBox)s.item(2).getControl();
            Assert.True(lines.Multiline && lines.WordWrap);
            Assert.Equal('*', secret.PasswordChar);
            Assert.True(fixedBox.ReadOnly);
            Assert.Equal(ScrollBars.Vertical, fixedBox.ScrollBars);
        }
    }

    [Fact]
    public void ReturnEndsASingleLineFieldOrAMultiLineOneWithFlag32()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=9 name=single rect=10,10,200,30",
            "item type=9 name=lines rect=10,40,200,90 numLines=3",
            "item type=9 name=ends rect=10,100,200,150 numLines=3 flags=32"))
        {
            // For each field, focus it and press Return. The key is handled, and "enter-pressed"
            // is reported, for the single-line field (0) and for the multiline field with
            // `flags=32` (2). The plain multiline field (1) leaves Return unhandled so the box can
            // take a new line.
            for (int id = 0; id < 3; id++)
            {
                Control box = s.item(id).getControl();
                FormsHelp.on(box, "OnEnter", EventArgs.Empty);
                KeyEventArgs key = new KeyEventArgs(Keys.Return);
                FormsHelp.on(box, "OnKeyDown", key);
                Assert.Equal(id != 1, key.Handled);
            }
            // Every field reports "entered" on focus, but only the fields that handle Return
            // report "enter-pressed".
            Assert.Equal("entered 0\nenter-pressed 0\nentered 1\nentered 2\nenter-pressed 2", s.events());
        }
    }

    [Fact]
    public void FieldWithNamesCompletesThem()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=9 name=to rect=10,10,200,30 names=John|Joan",
            "item type=9 name=cc rect=10,40,200,90 numLines=3 names=John|Joan itemData=\"Ann\\r\\n\""))
        {
            TextBox to = (TextBox)s.item(0).getControl();
            // A single-line field with names completes them through the built-in Append mode,
            // using the names in template order as its custom source.
            Assert.Equal(AutoCompleteMode.Append, to.AutoCompleteMode);
            Assert.Equal(new[] { "John", "Joan" }, new[] { to.AutoCompleteCustomSource[0], to.AutoCompleteCustomSource[1] });
            TextBox cc = (TextBox)s.item(1).getControl();
            // The caret is put at the end, after "Ann" and its line break, so completion works on
            // the new, empty last line.
            cc.Select(cc.TextLength, 0);
            // Typing J completes to the first matching name in list order, "John" ahead of "Joan".
            // The added part "ohn" is left selected so further typing replaces it.
            FormsHelp.on(cc, "OnKeyPress", new KeyPressEventArgs('J'));
            Assert.Equal("Ann\r\nJohn", cc.Text);
            Assert.Equal("ohn", cc.SelectedText);
            // Return turns completion off for the multiline field.
            FormsHelp.on(cc, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal(AutoCompleteMode.None, cc.AutoCompleteMode);
        }
    }

    [Fact]
    public void SimpleItemsShowTheirTemplateValues()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=0 name=none rect=0,0,10,10",
            "item type=3 name=group rect=10,10,200,100 mText=Options",
            "item type=26 name=progress rect=10,110,200,130 progressMax=50",
            "item type=27 name=line rect=10,140,200,143 lineThickness=3 lineColor=0x00336699"))
        {
            // Item type 0 gets a `NWFNullItem`, which still reports its type as 0.
            Assert.IsType<NWFNullItem>(s.item(0));
            Assert.Equal(0, s.item(0).getType());
            Assert.Equal("Options", s.item(1).getControl().Text);
            Assert.Equal(new[] { 10, 10, 200, 100 }, FormsHelp.rect(s.item(1)));
            s.item(2).setProgressPosition(20);
            // `progressMax` comes from the template, while the position is whatever was last set.
            Assert.Equal(new[] { 50, 20 }, new[] { s.item(2).getProgressMax(), s.item(2).getProgressPosition() });
            CoreCsharpControls.SimpleLine line = (CoreCsharpControls.SimpleLine)s.item(3).getControl();
            // The template colour has a zero top byte, yet the line is drawn fully opaque: alpha
            // 255 with the low three bytes as red, green and blue.
            Assert.Equal(Color.FromArgb(255, 0x33, 0x66, 0x99), line.LineColor);
            Assert.Equal(3, line.LineThickness);
        }
    }

    /// <summary>
    /// Digs the topic links out of a guidebook's control. The control is a `TabControl` whose first
    /// page holds a `TableLayoutPanel`, and that panel holds one `LinkLabel` per topic. The panel
    /// is returned too so callers can find the page shown after a link.
    /// </summary>
    static LinkLabel[] Topics(NWFViewItem guide, out TableLayoutPanel panel)
    {
        panel = (TableLayoutPanel)((TabControl)guide.getControl()).TabPages[0].Controls[0];
        return panel.Controls.OfType<LinkLabel>().ToArray();
    }

    [Fact]
    public void GuidebookOpensAndClosesTopicsFromTheirLinks()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=30 name=guide rect=10,10,300,250 lines=\"Intro=Welcome|Usage=Press keys\""))
        {
            NWFViewItem guide = s.item(0);
            TableLayoutPanel panel;
            LinkLabel[] links = Topics(guide, out panel);
            // Topics start closed and are marked "+". A click on a topic's link opens it and
            // switches the mark to "-".
            Assert.Equal(new[] { "+ Intro", "+ Usage" }, links.Select(l => l.Text));
            FormsHelp.on(links[1], "OnLinkClicked", new LinkLabelLinkClickedEventArgs(links[1].Links[0]));
            Assert.Equal("- Usage", links[1].Text);
            // An opened topic's page is the control placed right after its link in the panel's
            // child order. It sits no more than 10 pixels below the link.
            Control paige = panel.Controls[panel.Controls.GetChildIndex(links[1]) + 1];
            Assert.InRange(paige.Top - links[1].Bottom, 0, 10);
            RichTextBox box = paige.Controls.OfType<RichTextBox>().Single();
            Assert.Equal("Press keys", box.Text);
            // Checks that the first and the last character of "Press keys" (index 9) both lie
            // inside the box, so the page is tall enough to show the whole text.
            Assert.True(box.GetPositionFromCharIndex(0).Y >= 0 && box.GetPositionFromCharIndex(9).Y + box.Font.Height <= box.ClientSize.Height);
            box.SelectAll();
            // With text selected in the page, the guidebook item can copy, and its `copy()` puts
            // that selection on the clipboard.
            Assert.True(guide.canCopySelectedText());
            guide.copy();
            Assert.Equal("Press keys", Clipboard.GetText());
            // A second click closes the topic. That restores the "+" mark, takes the page out of
            // the panel, and leaves nothing to copy.
            FormsHelp.on(links[1], "OnLinkClicked", new LinkLabelLinkClickedEventArgs(links[1].Links[0]));
            Assert.Equal("+ Usage", links[1].Text);
            Assert.DoesNotContain(paige, panel.Controls.Cast<Control>());
            Assert.False(guide.canCopySelectedText());
        }
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=30 name=guide rect=10,10,300,250 lines=\"Only=All there is\""))
        {
            TableLayoutPanel panel;
            // A guidebook with a single topic shows it opened from the start, with its page
            // directly after the link.
            Assert.Equal("- Only", Topics(s.item(0), out panel).Single().Text);
            Assert.Equal("All there is", panel.Controls[1].Controls.OfType<RichTextBox>().Single().Text);
        }
    }

    [Fact]
    public void PaigeItemsSitInTheirWindowAndShutDownTheirEngine()
    {
        using (Screen s = new Screen(
            "window kind=0 width=400 height=300",
            "item type=31 name=doc rect=10,10,300,100",
            "item type=32 name=text rect=10,110,300,200 lines=shown"))
        {
            Control text = s.item(1).getControl();
            // Paige items are parented straight to the form, and each one keeps its text box as
            // the first child control.
            Assert.Same(s.form, text.Parent);
            Control[] boxes = { s.item(0).getControl().Controls[0], text.Controls[0] };
            Assert.Equal("shown", boxes[1].Text);
            // `shutdownControl` on each item disposes the box inside it.
            s.item(0).shutdownControl();
            s.item(1).shutdownControl();
            Assert.True(boxes[0].IsDisposed && boxes[1].IsDisposed);
        }
    }
}
