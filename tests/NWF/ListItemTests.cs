/*
 * Checks the items that show lists of lines. These are list boxes, combo and popup menus,
 * checklists, select and add lists, and an editable fraction grid. Each test builds one `Screen`
 * from the shared `Window` line and the item lines, then drives the control or the item methods.
 * It then compares `s.events()` output: each event names its kind, then the line text or
 * "row:reference", then the item index.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CoreCsharpControls;
using Xunit;

public unsafe class ListItemTests
{
    const string Window = "window kind=0 width=400 height=300";

    [Fact]
    public void ListTakesLinesAndReportsTheChosenOne()
    {
        // The template gives the lines in order, separated by `|`.
        using (Screen s = new Screen(Window,
            "item type=8 name=fruit rect=10,10,200,100 lines=Apple|Banana|Cherry",
            "item type=8 name=quiet rect=210,10,390,100 mFlags=0x00800000 lines=Plum"))
        {
            // The screen is shown and its pending events are drained, so the later check sees only
            // the selection events from this test.
            s.show();
            s.events();
            NWFViewItem list = s.item(0);
            ListBox box = (ListBox)list.getControl();
            list.setLine(1, FormsHelp.strings("Blueberry"));
            list.selectLine(2, true);
            Cell cell;
            Assert.True(list.getSelectedCell(&cell));
            Assert.Equal(2, cell.cellRow);
            list.setScreenField(FormsHelp.strings("Blue"));
            Assert.True(list.isLineSelected(1));
            Assert.Equal("selected Cherry 0\nselected Blueberry 0", s.events());
            ToolTip tips = s.form.getToolTipProvider();
            // Hovering over a line shows that line's text as the list's tooltip. The list with the
            // `mFlags` value from the template shows none.
            FormsHelp.on(box, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, box.GetItemRectangle(2).Top + 2, 0));
            Assert.Equal("Cherry", tips.GetToolTip(box));
            Control quiet = s.item(1).getControl();
            FormsHelp.on(quiet, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 2, 0));
            Assert.Equal("", tips.GetToolTip(quiet));
            list.clearLines(0, 0);
            Assert.Equal(new[] { "Blueberry", "Cherry" }, box.Items.Cast<string>());
            list.clearLines(0, -1);
            Assert.Equal(0, list.countLines());
            list.appendLine(FormsHelp.strings("Plums"));
            list.appendLine(FormsHelp.strings("Plum"));
            list.setScreenField(FormsHelp.strings("plum"));
            Assert.True(list.isLineSelected(1));
        }
    }

    [Fact]
    public void ComboBoxTakesTypedTextAndItsListItems()
    {
        using (Screen s = new Screen(Window, "item type=11 name=color rect=10,10,200,30 popupUserEntryList.field.appendType=1 lines=Red|Green"))
        {
            ComboBox box = (ComboBox)s.item(0).getControl();
            Assert.Equal(new[] { "Red", "Green" }, box.Items.Cast<string>());
            // Typed text set through `setScreenField` is kept in the combo's edit part even though
            // it matches no list entry, and it reports "changed".
            s.item(0).setScreenField(FormsHelp.strings("Blue"));
            Assert.Equal("Blue", box.Text);
            Assert.Equal("changed 0", s.events());
            box.SelectedIndex = 1;
            // Setting `SelectedIndex` from code is followed by a drain of the events, so the check
            // after the commit sees only what the commit itself reports.
            s.events();
            FormsHelp.on(box, "OnSelectionChangeCommitted", EventArgs.Empty);
            // Committing a choice reports "selected" with the chosen item's text.
            Assert.Equal("selected Green 0", s.events());
        }
    }

    [Fact]
    public void PopupMenuStartsAtItsNoSelectionEntry()
    {
        using (Screen s = new Screen(Window, "item type=12 name=size rect=10,10,200,30 noSelectionString=(none) legacyDisplayList.field.appendType=1 lines=Small|Larger|Large"))
        {
            ComboBox box = (ComboBox)s.item(0).getControl();
            // `noSelectionString` is put in front of the template lines as entry 0 and is selected
            // at the start.
            Assert.Equal(new[] { "(none)", "Small", "Larger", "Large" }, box.Items.Cast<string>());
            Assert.Equal(0, box.SelectedIndex);
            // "large" picks index 3 ("Large") over index 2 ("Larger"), so a whole-text match
            // ignoring case beats an earlier prefix. "sm" has no whole match and falls back to the
            // prefix match "Small".
            s.item(0).setScreenField(FormsHelp.strings("large"));
            Assert.Equal(3, box.SelectedIndex);
            s.item(0).setScreenField(FormsHelp.strings("sm"));
            Assert.Equal(1, box.SelectedIndex);
        }
    }

    [Fact]
    public void ChecklistDrawsDisabledLinesGrey()
    {
        // The value after `=` on each line sets its disabled state: 0 leaves "Open" enabled and 2
        // disables "Locked".
        using (Screen s = new Screen(Window, "item type=14 name=tasks rect=10,10,200,100 lines=Open=0|Locked=2"))
        {
            NWFViewItem list = s.item(0);
            Assert.Equal(new[] { false, true }, new[] { list.isLineDisabled(0), list.isLineDisabled(1) });
            ListBox box = (ListBox)list.getControl();
            Color[] ink = new Color[2];
            // Draws each line onto a white bitmap and keeps the darkest pixel as the ink colour:
            // black for the enabled line, gray for the disabled one.
            for (int i = 0; i < 2; i++)
            {
                Bitmap line = new Bitmap(100, box.ItemHeight);
                using (Graphics g = Graphics.FromImage(line))
                {
                    g.Clear(Color.White);
                    FormsHelp.on(box, "OnDrawItem", new DrawItemEventArgs(g, box.Font, new Rectangle(0, 0, 100, box.ItemHeight), i, DrawItemState.None, Color.Black, Color.White));
                }
                ink[i] = Enumerable.Range(0, 100 * line.Height).Select(p => line.GetPixel(p % 100, p / 100)).OrderBy(c => c.GetBrightness()).First();
            }
            Assert.Equal(Color.Black.ToArgb(), ink[0].ToArgb());
            Assert.Equal(Color.Gray.ToArgb(), ink[1].ToArgb());
            // an empty list that takes focus draws index -1
            using (Graphics g = Graphics.FromImage(new Bitmap(100, box.ItemHeight)))
            {
                // Draw requests with index -1 must be tolerated; this call only has to complete
                // without throwing.
                FormsHelp.on(box, "OnDrawItem", new DrawItemEventArgs(g, box.Font, new Rectangle(0, 0, 100, box.ItemHeight), -1, DrawItemState.Focus));
            }
        }
    }

    [Fact]
    public void DocChoicesListTakesAndClearsLines()
    {
        using (Screen s = new Screen(Window, "item type=16 name=docs rect=10,10,200,100 lines=Letter|Memo"))
        {
            // `selectLine(1, true)` makes `getSelectedIndex` report 1, and `clearLines(0, -1)`
            // then empties the list.
            s.item(0).selectLine(1, true);
            Assert.Equal(1, s.item(0).getSelectedIndex());
            Assert.Equal(2, ((ListBox)s.item(0).getControl()).Items.Count);
            s.item(0).clearLines(0, -1);
            Assert.Equal(0, ((ListBox)s.item(0).getControl()).Items.Count);
        }
    }

    [Fact]
    public void SelectListShowsRowsWithDeleteButtonsAndColumnarRows()
    {
        using (Screen s = new Screen(Window, "item type=18 name=pick rect=10,10,300,200 lines=One|Two|a;b;c"))
        {
            SelListBox box = (SelListBox)s.item(0).getControl();
            Assert.Equal(3, s.item(0).countLines());
            // Plain lines become rows with a delete button. A line with `;` separators becomes a
            // row of three cells without one.
            Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => box.Items[i].HasDeleteButton));
            Assert.Equal(3, box.Items[2].Count);
            s.item(0).setScreenField(FormsHelp.strings("Two"));
            Cell cell;
            // `setScreenField` with a line's text selects that line, reported through the cell's
            // `line` field.
            Assert.True(s.item(0).getSelectedCell(&cell));
            Assert.Equal(1, cell.line);
        }
    }

    /// <summary>
    /// Finds the row controls inside the first child of the select list's control, in display
    /// order.
    /// </summary>
    static SelListRow Row(NWFViewItem item, int index)
    {
        return item.getControl().Controls[0].Controls.OfType<SelListRow>().ElementAt(index);
    }

    [Fact]
    public void AddListRowEventsReachTheApplicationWithTheirReferences()
    {
        // The number after `=` is each row's user reference, so row 1 ("Other") reports "1:9".
        using (Screen s = new Screen(Window, "item type=19 name=added rect=10,10,300,200 lines=Doc=7|Other=9"))
        {
            SelListRow row = Row(s.item(0), 1);
            // A left press and release reports "row-clicked", and a right release alone reports
            // "row-right-clicked".
            FormsHelp.on(row, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            FormsHelp.on(row, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            FormsHelp.on(row, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            SelListEventArgs e = new SelListEventArgs { RowIndex = 1, UserReference = 9 };
            FormsHelp.on(row, "OnDeleted", e);
            FormsHelp.on(row, "OnMouseHover", e);
            Assert.Equal("row-clicked 1:9 0\nrow-right-clicked 1:9 0\ndelete-row 1:9 0\nhover 1:9 0", s.events());
            // Leaving the list reports a hover of -1:-1 only after a delay. The test waits and
            // pumps pending messages before reading the events.
            FormsHelp.on(s.item(0).getControl(), "OnMouseLeave", EventArgs.Empty);
            System.Threading.Thread.Sleep(300);
            Application.DoEvents();
            Assert.Equal("hover -1:-1 0", s.events());
        }
    }

    [Fact]
    public void MyDocsListShowsSelectedRows()
    {
        using (Screen s = new Screen(Window, "item type=20 name=docs rect=10,10,300,200 lines=Report=3"))
        {
            SelListRow row = Row(s.item(0), 0);
            s.item(0).selectLine(0, true);
            // Selecting a row in this list marks it by giving the row a background image.
            Assert.NotNull(row.BackgroundImage);
        }
    }

    [Fact]
    public void OnlyAFractionTheUserChangedReachesTheApplication()
    {
        using (Screen s = new Screen(Window, "item type=22 name=mix rect=10,10,300,200 lines=Wheat=1/2|Corn=1/4"))
        {
            DataGridView grid = (DataGridView)s.item(0).getControl();
            Assert.Equal(new object[] { "Corn", "1/4" }, new[] { grid.Rows[1].Cells[0].Value, grid.Rows[1].Cells[1].Value });
            // A fraction set from code changes the grid without marking the item dirty or
            // reporting an event.
            s.item(0).setFractionListLine(0, FormsHelp.strings("1/3"));
            Assert.False(s.item(0).isDirty());
            // A user edit of row 1's fraction cell reports "changed" with the row index and the
            // new value, and marks the item dirty.
            grid.CurrentCell = grid.Rows[1].Cells[1];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "3/4";
            grid.EndEdit();
            Assert.Equal("changed 1=3/4 0", s.events());
            Assert.True(s.item(0).isDirty());
            // An edit that is begun and ended on row 0 without a change reports nothing.
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(true);
            grid.EndEdit();
            Assert.Equal("", s.events());
        }
    }
}
