/*
 * Wraps an editable WinForms ComboBox as a screen-template view item. The constructor creates the
 * control. initializeControl styles it with the template item's prompt-field font and, when the
 * template's user-entry list has a nonzero append type, fills it through the base class's
 * appendDropDownItems. The container methods place, measure and move the control through the
 * owning ControlContainer. Typed text is completed against the control's own list entries, and
 * both committed selections and text edits are passed to base-class handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using std;

internal unsafe class NWFComboBoxItem : NWFViewItem
{
  private ComboBox control;
  
  public NWFComboBoxItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    // If creating the ComboBox throws, the finally block disposes the base part before the
    // exception leaves the constructor.
    bool constructed = false;
    
    try
    {
      this.control = new ComboBox();
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        base.Dispose(true);
      }
    }
  }


  public override void initializeControl()
  {
    ScreenTemplateItem *sti;
    
    base.initializeControl();
    sti = this.screenTemplateItem;
    
    this.control.AutoSize = false;
    // DropDown keeps the text editable. Append completion with ListItems as the source fills in
    // the rest of the first list entry that matches what was typed.
    this.control.DropDownStyle = ComboBoxStyle.DropDown;
    this.control.AutoCompleteMode = AutoCompleteMode.Append;
    this.control.AutoCompleteSource = AutoCompleteSource.ListItems;

    this.control.Font = this.fontBuilder->createFont(&sti->legacyPrompt.field.fontName,
      sti->legacyPrompt.field.fontPointSize, 
      sti->legacyPrompt.field.fontSpecifiers);
    
    if (this.hasDropDownItems(sti))
    {
      this.appendDropDownItems(sti);
    }
    
    // SelectionChangeCommitted fires only for user picks from the list, while TextChanged also
    // fires for typing and for setScreenField.
    this.control.SelectionChangeCommitted += new EventHandler(
      this.handleSelectionChange);
    this.control.TextChanged += new EventHandler(this.handleItemChangesMade);
  }

  public override void addToContainer(ControlContainer container)
  {
    this.container = container;
    container.addControl(this.control);
  }

  public override void removeFromContainer()
  {
    this.container.removeControl(this.control);
    this.container = null;
  }

  public override void getRect(tagRECT *box)
  {
    this.container.getControlRect(this.control, box);
  }

  public override void move(tagRECT *box)
  {
    this.container.moveControl(this.control, box);
  }
  
  public override void setScreenField(wstring *field)
  {
    this.control.SelectAll();
    this.control.Text = StringConverter.convert(field);
    // After the new text is set, the caret goes after its last character with a zero-length
    // selection, so the value is not left highlighted.
    this.control.Select(this.control.Text.Length, 0);
  }

  public override int appendLine(wstring *theLine)
  {
    
    return this.control.Items.Add(StringConverter.convert(theLine));
    
  }

  public override Control getControl()
  {
    return this.control;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  private bool hasDropDownItems(ScreenTemplateItem *sti)
  {
    int result;                 
    uint referenceFieldAppendType = sti->popupUserEntryList.field.appendType;
    // Any nonzero append type counts as having items; zero leaves the list empty.
    if (referenceFieldAppendType != 0)    
    {
      result = 1;
    }
    else
    {
      result = 0;
    }

    return result != 0;
  }  

}
