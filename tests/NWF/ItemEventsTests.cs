/*
 * Tests of how item events reach the application through the Screen helper's recorded events, and
 * how they mark items dirty. They cover entering, clicking and editing, the double-click flag, and
 * the lists and names items are given while they are built.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class ItemEventsTests
{
    [Fact]
    public void EnteringClickingAndEditingReachTheApplicationAndMarkTheItemsDirty()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=4 name=first rect=10,10,200,30",
            "item type=4 name=second rect=10,40,200,60",
            "item type=9 name=field rect=10,70,200,90"))
        {
            s.show();
            s.events();
            s.form.ActiveControl = s.item(1).getControl();
            FormsHelp.on(s.item(1).getControl(), "OnClick", EventArgs.Empty);
            // Entering item 1 and clicking it report "entered", "changed" and "clicked", in that
            // order.
            Assert.Equal("entered 1\nchanged 1\nclicked 1", s.events());
            Assert.True(Module1.NWFViewIsItemDirty(s.view, 1));
            // Only the item that changed becomes dirty.
            Assert.False(Module1.NWFViewIsItemDirty(s.view, 0));
            Module1.NWFViewClearAllDirty(s.view);
            Assert.False(Module1.NWFViewIsDirty(s.view));
            s.item(2).getControl().Text = "typed";
            Assert.Equal("changed 2", s.events());
            // Setting a text field's Text reports "changed 2" and makes the view dirty again after
            // ClearAllDirty.
            Assert.True(Module1.NWFViewIsDirty(s.view));
        }
    }

    [Fact]
    public void DoubleClicksAreReportedOnlyForItemsWithTheDoubleClickFlag()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=4 name=plain rect=10,10,200,30",
            "item type=4 name=flagged rect=10,40,200,60 flags=4"))
        {
            FormsHelp.on(s.item(0).getControl(), "OnDoubleClick", EventArgs.Empty);
            FormsHelp.on(s.item(1).getControl(), "OnDoubleClick", EventArgs.Empty);
            // Only the item with flags=4 reports the double click.
            Assert.Equal("double-clicked 1", s.events());
        }
    }

    [Fact]
    public void ItemsGetTheirListsAndNamesFromTheApplicationWhileBeingBuilt()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=4 name=check rect=10,10,200,30 lines=no",
            "item type=12 name=colour rect=10,40,200,60 legacyDisplayList.field.appendType=1 lines=Red|Green|Blue",
            "item type=9 name=to rect=10,70,200,90 names=Ann|Bob"))
        {
            ComboBox colour = (ComboBox)s.item(1).getControl();
            // The '|'-separated lines fill the combo box, and the names become the text field's
            // autocomplete source.
            Assert.Equal(new[] { "Red", "Green", "Blue" }, colour.Items.Cast<string>());
            Assert.Equal(new[] { "Ann", "Bob" }, ((TextBox)s.item(2).getControl()).AutoCompleteCustomSource.Cast<string>());
            colour.SelectedIndex = 2;
            FormsHelp.on(colour, "OnSelectionChangeCommitted", EventArgs.Empty);
            // The commit reports the chosen text with the item index first, then "changed".
            Assert.Equal("selected Blue 1\nchanged 1", s.events());
        }
    }

    [Fact]
    public void AGraphicButtonsPopupMenuReportsItsPrefixAndTheChosenIndex()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=1 name=more rect=10,10,40,40"))
        {
            s.show();
            s.events();
            s.item(0).showPopupMenu(FormsHelp.strings("Doc"), FormsHelp.strings("Open", "Print"), 2);
            NWFContextMenuStrip popup = FormsHelp.openPopup();
            popup.Items[0].PerformClick();
            popup.Close();
            // Choosing the first entry reports the prefix "Doc" and index 0.
            Assert.Equal("popup Doc 0", s.events());
        }
    }
}
