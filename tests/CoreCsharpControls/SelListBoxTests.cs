/*
 * These xUnit tests check SelListBox, a WinForms list whose rows are built from RowItemArray
 * cells. They raise the list's and rows' protected mouse, key and paint handlers directly, by
 * reflection or through the KeyList subclass, so no real input or message loop is needed. Each
 * test then checks the events raised, the selection, the focus or the layout. Row controls are
 * found as SelListRow children of the list's first child control, and a row's index there matches
 * its item index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CoreCsharpControls;
using Xunit;

public class SelListBoxTests
{
    /// <summary>
    /// Exposes the protected OnKeyDown and OnKeyPress so a test can send keys without the list
    /// having input focus.
    /// </summary>
    class KeyList : SelListBox
    {
        public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        public void Press(char c) { OnKeyPress(new KeyPressEventArgs(c)); }
    }

    /// <summary>
    /// Adds one RowItem per text, in order, so the row has as many cells as texts are given.
    /// </summary>
    static RowItemArray Row(params string[] texts)
    {
        RowItemArray row = new RowItemArray();
        foreach (string t in texts)
            row.Add(new RowItem { Text = t });
        return row;
    }

    /// <summary>
    /// Adds one single-cell row per text and returns the same list, keeping its static type so
    /// KeyList members stay usable.
    /// </summary>
    static T Fill<T>(T list, params string[] texts) where T : SelListBox
    {
        foreach (string t in texts)
            list.Items.Add(Row(t));
        return list;
    }

    /// <summary>
    /// Looks up a non-public instance method by name and invokes it with one argument. An
    /// overloaded name makes GetMethod throw AmbiguousMatchException, and a missing one returns
    /// null, so Invoke fails with a NullReferenceException rather than an assertion.
    /// </summary>
    static void Call(object o, string method, object arg)
    {
        o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new[] { arg });
    }

    [Fact]
    public void ClickingARowSelectsItAndReportsIt()
    {
        SelListBox list = Fill(new SelListBox { Width = 200 }, "Apples", "Bananas", "Cherries");
        using (Form form = new Form())
        {
            form.Controls.Add(list);
            form.Show();
            var events = new List<string>();
            list.RowClicked += (s, e) => events.Add("click " + e.RowIndex);
            list.HoverIndexChanged += (s, e) => events.Add("hover " + e.RowIndex);
            // ElementAt(1) is the second row, "Bananas".
            SelListRow row = list.Controls[0].Controls.OfType<SelListRow>().ElementAt(1);
            // A move with no button pressed comes before the press, which is why "hover 1" is
            // expected ahead of "click 1".
            Call(row, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
            Call(row, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Call(row, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(new[] { "hover 1", "click 1" }, events);
            Assert.Equal(1, list.SelectedIndex);
            // SelectedItem compares equal to the first cell's text.
            Assert.Equal("Bananas", list.SelectedItem);
        }
        // Disposing the form disposes its child controls, the list among them.
        Assert.True(list.IsDisposed);
    }

    [Fact]
    public void AddedRowsTakeColumnSettingsAndWidths()
    {
        SelListBox list = new SelListBox { Width = 300, ColumnCount = 4 };
        Array.Copy(new[] { 0, 10, 100, 40 }, list.ColumnOffsets, 4);
        Array.Copy(new[] { -2, 50, 0, 0 }, list.ColumnWidths, 4);
        list.ColumnAlignments[3] = RowItem.Alignments.rightAlign;
        list.ColumnColors[1] = Color.Red;
        Font font = new Font(FontFamily.GenericSansSerif, 14);
        list.ColumnFonts[2] = font;
        RowItemArray row = Row("a", "b", "c", "d");
        row[0].UseDefaultOffset = false;
        row[0].Offset = 7;
        list.Items.Add(row);

        // Cell 0 keeps its own offset 7 because UseDefaultOffset is false; the other cells take
        // the list's offsets 10, 100 and 40.
        Assert.Equal(new[] { 7, 10, 100, 40 }, row.Select(i => i.Offset));
        Assert.Equal(RowItem.Alignments.rightAlign, row[3].Alignment);
        // The width -2 of column 0 turns into a width proportion of 2; the columns with
        // non-negative widths get proportion 0.
        Assert.Equal(new[] { 2, 0, 0, 0 }, row.Select(i => i.WidthProportion));
        // fixed 50; to the next column: (300 - 40) - 100; last column: 300 - (300 - 40)
        Assert.Equal(new[] { 50, 160, 40 }, row.Skip(1).Select(i => i.Width));
        Assert.Equal(Color.Red, row[1].NormalColor);
        Assert.Equal(Color.Black, row[0].NormalColor);
        Assert.Equal(Color.White, row[1].SelectedColor);
        Assert.Same(font, row[2].Font);
        // A column with no font set still gets a font.
        Assert.NotNull(row[0].Font);
    }

    [Fact]
    public void SetSelectedKeepsOneSelectedRow()
    {
        SelListBox list = Fill(new SelListBox(), "a", "b", "c");
        // Only one row is selected at a time: selecting row 2 through SelectedIndex clears row 1.
        list.SetSelected(1, true);
        list.SelectedIndex = 2;
        Assert.Equal(new[] { 2 }, list.SelectedIndices);
        Assert.False(list.GetSelected(1));
        // Row 0 is not the selected row, yet the expected SelectedIndex afterwards is -1.
        list.SetSelected(0, false);
        Assert.Equal(-1, list.SelectedIndex);
        // With three rows, index 3 is out of range.
        Assert.Throws<ArgumentOutOfRangeException>(() => list.SetSelected(3, true));
    }

    [Fact]
    public void ARightClickLeavesNoPressForTheDeleteButton()
    {
        SelListBox list = new SelListBox { Width = 200 };
        RowItemArray a = Row("a");
        a.HasDeleteButton = true;
        list.Items.Add(a);
        var events = new List<string>();
        list.RowClicked += (s, e) => events.Add("click " + e.RowIndex);
        list.RowRightClicked += (s, e) => events.Add("right " + e.RowIndex);
        list.DeleteItem += (s, e) => events.Add("delete " + e.RowIndex);
        SelListRow row = list.Controls[0].Controls.OfType<SelListRow>().First();
        // Reads the delete button's position from a private field so the left click can land one
        // pixel inside the button.
        Point button = (Point)typeof(SelListRow).GetField("m_deleteButtonLocation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(row);
        Call(row, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
        Call(row, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
        Call(row, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, button.X + 1, button.Y + 1, 0));
        Call(row, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, button.X + 1, button.Y + 1, 0));
        // The right press and release give only "right 0", and the later left click on the button
        // gives "delete 0" and no "click", so the right press must not be taken as a pending press
        // of the button.
        Assert.Equal(new[] { "right 0", "delete 0" }, events);
        Assert.Equal(-1, list.SelectedIndex);
    }

    [Fact]
    public void ArrowsMoveTheHighlightPastDisabledRowsThatStayDisabled()
    {
        KeyList list = Fill(new KeyList(), "a");
        RowItemArray disabled = Row("b");
        disabled.InitialState = SelListRow.States.Disabled;
        list.Items.Add(disabled);
        list.Items.Add(Row("c"));
        var hovers = new List<int>();
        list.RowMouseHover += (s, e) => hovers.Add(e.RowIndex);
        list.SetFocusToRow(0);
        // Row 1 is disabled, so Down from row 0 moves to row 2 and raises hover 2.
        list.Key(Keys.Down);
        // Row 2 is the last row, so this Down raises no hover; Up then skips row 1 again, giving
        // hover 0.
        list.Key(Keys.Down);
        list.Key(Keys.Up);
        Assert.Equal(new[] { 2, 0 }, hovers);
        Assert.Equal(0, list.FocusIndex);
        // rows disabled under the pointer, with and without the highlight, as the pointer leaves
        SelListRow[] rows = list.Controls[0].Controls.OfType<SelListRow>().ToArray();
        Call(rows[2], "OnMouseEnter", EventArgs.Empty);
        foreach (SelListRow row in new[] { rows[0], rows[2] })
        {
            // After a row is disabled, leaving it with the pointer must not put back a normal
            // state, whether or not the row had the pointer highlight from the earlier mouse
            // enter.
            row.State = SelListRow.States.Disabled;
            Call(row, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(SelListRow.States.Disabled, row.State);
            Assert.False(row.Enabled);
        }
    }

    [Fact]
    public void SpaceSelectsAndEnterClicksOrDoubleClicks()
    {
        KeyList list = Fill(new KeyList(), "a", "b");
        var events = new List<string>();
        list.RowClicked += (s, e) => events.Add("click " + e.RowIndex);
        list.RowDoubleClicked += (s, e) => events.Add("double " + e.RowIndex);
        list.SelectedIndexChanged += (s, e) => events.Add("selected " + list.SelectedIndex);
        list.SetFocusToRow(1);
        // Row 1 is not selected, so Enter raises a click; once Space has selected it, the same
        // Enter raises a double click.
        list.Key(Keys.Enter);
        list.Key(Keys.Space);
        list.Key(Keys.Enter);
        Assert.Equal(new[] { "click 1", "selected 1", "double 1" }, events);
    }

    [Fact]
    public void DeleteKeyRaisesDeleteItemOnlyForRowsWithDeleteButton()
    {
        KeyList list = new KeyList();
        RowItemArray row = Row("a");
        row.HasDeleteButton = true;
        row.UserReference = 42;
        list.Items.Add(row);
        list.Items.Add(Row("b"));
        var deleted = new List<object>();
        // The event carries the row's UserReference, so only 42 is expected: row "b" has no delete
        // button and its Delete raises nothing.
        list.DeleteItem += (s, e) => deleted.Add(e.UserReference);
        list.SetFocusToRow(0);
        list.Key(Keys.Delete);
        list.SetFocusToRow(1);
        list.Key(Keys.Delete);
        Assert.Equal(new object[] { 42 }, deleted);
    }

    [Fact]
    public void LettersStepThroughRowsStartingWithThem()
    {
        KeyList list = Fill(new KeyList(), "apple", "Banana", "", "berry");
        var focus = new List<int>();
        // Trace: 'b' goes to "Banana" (1), since the match ignores case; 'B' goes on to "berry"
        // (3); 'b' wraps past "apple" and the empty row back to 1; 'z' has no match and leaves the
        // focus at 1.
        foreach (char c in "bBbz")
        {
            list.Press(c);
            focus.Add(list.FocusIndex);
        }
        Assert.Equal(new[] { 1, 3, 1, 1 }, focus);
    }

    [Fact]
    public void PreferredHeightCountsHeaderAndMinimumRows()
    {
        SelListBox list = new SelListBox { HasHeaderLine = true, MinimumRowCount = 5 };
        list.Header = Row("Name");
        // The header row is its font's height plus 4 pixels.
        int header = list.Header[0].Font.Height + 4;
        Assert.Equal(header, list.HeaderHeight);
        Fill(list, "a", "b");
        // Rows are 22 pixels high with 2-pixel separators, and MinimumRowCount pads two rows up to
        // five: 5 * 22 + 4 * 2 = 118, plus the header.
        Assert.Equal(5 * 22 + 4 * 2 + header, list.GetPreferredHeight());
        // one separator between the rows, blank ones for rows 3 to 5
        Assert.Equal(4, list.Controls[0].Controls.OfType<SimpleLine>().Count(l => l.Name != "HeaderLine"));
        Fill(list, "c", "d", "e", "f");
        // Six rows exceed the minimum, so the height follows the row count: 6 * 22 + 5 * 2 = 142,
        // plus the header.
        Assert.Equal(6 * 22 + 5 * 2 + header, list.GetPreferredHeight());
        list.PreferredRowCount = 3;
        // PreferredRowCount 3 overrides both the row count and the minimum: 3 * 22 + 2 * 2 = 70,
        // plus the header.
        Assert.Equal(3 * 22 + 2 * 2 + header, list.GetPreferredHeight());
    }

    [Fact]
    public void HeaderOnlyBeforeRows()
    {
        SelListBox list = new SelListBox();
        // On this new list a two-column header throws ArgumentOutOfRangeException; once a row
        // exists, any header throws ArgumentException.
        Assert.Throws<ArgumentOutOfRangeException>(() => list.Header = Row("a", "b"));
        Fill(list, "a");
        Assert.Throws<ArgumentException>(() => list.Header = Row("Name"));
    }

    [Fact]
    public void FindStringMatchesTheFirstColumnExactly()
    {
        SelListBox list = Fill(new SelListBox(), "Bob", "bob", "Bob");
        // The match is exact and case-sensitive on the first cell, so "bob" finds index 1 and the
        // prefix "Bo" finds nothing.
        Assert.Equal(1, list.FindString("bob"));
        Assert.Equal(-1, list.FindString("Bo"));
        // With two rows reading "Bob", setting SelectedItem selects the first one, index 0.
        list.SelectedItem = "Bob";
        Assert.Equal(0, list.SelectedIndex);
    }

    [Fact]
    public void RemovingAnItemRebuildsTheRows()
    {
        SelListBox list = Fill(new SelListBox(), "a", "b", "c");
        list.SetSelected(2, true);
        SelListRow first = list.Controls[0].Controls.OfType<SelListRow>().First();
        list.Items.RemoveAt(0);
        // Removing an item rebuilds the rows, so the old row controls are disposed.
        Assert.True(first.IsDisposed);
        // The selection is cleared rather than moved, and "c" shifts down from index 2 to index 1.
        Assert.Equal(-1, list.SelectedIndex);
        Assert.Equal(1, list.FindString("c"));
        list.SetSelected(1, true);
        Assert.Throws<ArgumentOutOfRangeException>(() => list.SetSelected(2, true));
        list.Items.Clear();
        Assert.Equal(0, list.Items.Count);
        Assert.Throws<ArgumentOutOfRangeException>(() => list.SetSelected(0, true));
    }

    [Fact]
    public void SimpleLineDrawsItsLineAtTheTop()
    {
        // The 2-pixel red line must cover row 0 of the bitmap. Row 4 stays fully transparent, as a
        // new Bitmap starts, so painting must not fill the rest of the control.
        SimpleLine line = new SimpleLine { LineColor = Color.Red, LineThickness = 2, Size = new Size(10, 6) };
        using (Bitmap b = new Bitmap(10, 6))
        using (Graphics g = Graphics.FromImage(b))
        {
            Call(line, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 10, 6)));
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel(5, 0).ToArgb());
            Assert.Equal(0, b.GetPixel(5, 4).A);
        }
    }
}
