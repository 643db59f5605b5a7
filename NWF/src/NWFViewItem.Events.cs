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
        string[] lines = NWFMapFromCDefinitions.notify(view, "dropdown", itemID, null);
        if (lines == null)
        {
            return;
        }
        std.wstring* line = (std.wstring*)Module1.@new((uint)sizeof(std.wstring));
        foreach (string text in lines)
        {
            StringConverter.assign(line, text);
            appendLine(line);
        }
        Module1.TidyWideString(line);
        Module1.delete(line, (uint)sizeof(std.wstring));
    }

    /// <summary>The names the application offers to complete in this field.</summary>
    public unsafe AutoCompleteStringCollection getNamesCollection()
    {
        AutoCompleteStringCollection names = new AutoCompleteStringCollection();
        string[] given = NWFMapFromCDefinitions.notify(view, "names", itemID, null);
        if (given != null)
        {
            names.AddRange(given);
        }
        return names;
    }

    /// <summary>Name completion is on while the application has names for the field.</summary>
    protected bool autoCompleteNames()
    {
        return getNamesCollection().Count != 0;
    }
}
