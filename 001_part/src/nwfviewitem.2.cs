using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// The item's events, sent to the application through NWFMapFromCDefinitions with the item id,
/// and the data an item asks the application for.
/// </summary>
internal partial class NWFViewItem
{
    public virtual unsafe void handleClick(Object sender, EventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "clicked", itemID, null);
    }

    public unsafe void handleDoubleClick(Object sender, EventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "double-clicked", itemID, null);
    }

    /// <summary>A user edit marks the item dirty and tells the application.</summary>
    public unsafe void handleItemChangesMade(Object sender, EventArgs e)
    {
        setDirty(true);
        NWFMapFromCDefinitions.notify(view, "changed", itemID, null);
    }

    /// <summary>The user's choice from a list, with the text chosen.</summary>
    public unsafe void handleSelectionChange(Object sender, EventArgs e)
    {
        ComboBox box = sender as ComboBox;
        object choice = box != null ? box.SelectedItem : null;
        NWFMapFromCDefinitions.notify(view, "selected", itemID, choice != null ? choice.ToString() : null);
    }

    public unsafe void handlePopupMenuSelection(object sender, MenuClickEventArgs e)
    {
        NWFMapFromCDefinitions.notify(view, "popup", e.menuId, e.eventPrefix);
    }

    /// <summary>The field is about to lose focus: the application may refuse its text by answering.</summary>
    public unsafe void handleValidating(Object sender, CancelEventArgs e)
    {
        e.Cancel = NWFMapFromCDefinitions.notify(view, "validating", itemID, getControl().Text) != null;
    }

    /// <summary>Appends the lines the application gives for this item's list.</summary>
    protected unsafe void appendDropDownItems(ScreenTemplateItem* sti)
    {
        string[] lines = NWFMapFromCDefinitions.notify(view, "dropdown", applicationItemID(), null);
        if (lines == null)
        {
            return;
        }
        std.ag* line = (std.ag*)Module1.@new((uint)sizeof(std.ag));
        foreach (string text in lines)
        {
            StringConverter.assign(line, text);
            appendLine(line);
        }
        Module1.tidyWideString(line);
        Module1.delete(line, (uint)sizeof(std.ag));
    }

    /// <summary>The names the application offers to complete in this field.</summary>
    public unsafe AutoCompleteStringCollection getNamesCollection()
    {
        AutoCompleteStringCollection names = new AutoCompleteStringCollection();
        string[] given = NWFMapFromCDefinitions.notify(view, "names", applicationItemID(), null);
        if (given != null)
        {
            names.AddRange(given);
        }
        return names;
    }

    /// <summary>
    /// The id the application knows the item by. The view numbers an item only after its
    /// initializeControl, so an item asking for its list or names from there gets the next id.
    /// </summary>
    private unsafe int applicationItemID()
    {
        return Module1.NWFViewGetItem(view, itemID) == this ? itemID : Module1.NWFViewGetItemCount(view);
    }

    /// <summary>Name completion is on while the application has names for the field.</summary>
    protected bool autoCompleteNames()
    {
        return getNamesCollection().Count != 0;
    }
}
