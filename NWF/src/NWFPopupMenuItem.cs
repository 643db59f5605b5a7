/*
 * Presents a non-editable drop-down list for a screen-template item, styled with the template's
 * drop-list font. Initialisation first adds an optional "no selection" entry at index 0 and
 * selects it, then adds the display-list items through the base class. setScreenField picks an
 * entry by text. measureWidth sizes the control to its widest entry. Each committed selection is
 * reported both to handleSelectionChange and to handleItemChangesMade.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using std;

internal unsafe class NWFPopupMenuItem : NWFViewItem
{
  private ComboBox control;
  
  public NWFPopupMenuItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    bool constructed = false;    
    
    try
    {
      this.control = new ComboBox();
      constructed = true;
    }
    finally
    {
      // If creating the ComboBox throws, the base part is disposed before the exception
      // propagates.
      if (!constructed)
      {
        base.Dispose(true);
      }
    }
  }


  public override void initializeControl()
  {
    ScreenTemplateItem *sti;
    
    sti = this.screenTemplateItem;
    base.initializeControl();    
    
    this.control.AutoSize = false;
    // DropDownList lets the user only pick existing entries; text cannot be typed.
    this.control.DropDownStyle = ComboBoxStyle.DropDownList;
    this.control.Font = this.fontBuilder->createFont(&sti->dropList_fontName,
      sti->dropList_fontPointSize, sti->dropList_fontSpecifiers);
    
    // The no-selection entry is added before the display-list items, so it is always at index 0.
    if (this.hasNoSelectionItem(sti))
    {
      this.appendNoSelectionItem(sti);
    }
    
    if (this.hasDropDownItems(sti))
    {
      this.appendDropDownItems(sti);
    }

    // Both handlers are attached to SelectionChangeCommitted and run in this order for each user
    // pick.
    this.control.SelectionChangeCommitted += new EventHandler(
      this.handleSelectionChange);      
    this.control.SelectionChangeCommitted += new EventHandler(this.handleItemChangesMade);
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
  
  public override int measureWidth()
  {    
    Graphics drawingGraphics = this.control.CreateGraphics();                
    float maxStringWidth = 0.0F;                    
    // The width is that of the widest entry in the control's font; an empty list measures 0.
    foreach (string item in this.control.Items)
    {
      SizeF measuredStringSize = drawingGraphics.MeasureString(item, 
        this.control.Font);

      if (measuredStringSize.Width > maxStringWidth)
      {
        maxStringWidth = measuredStringSize.Width;
      }
    }

    drawingGraphics.Dispose();
    // Two 3D borders and a scrollbar width are added; for example, a widest entry of 80.6
    // truncates to 80, and with a border width of 2 and a scrollbar width of 17 the result is 80 +
    // 4 + 17 = 101.
    int borderWidths = SystemInformation.Border3DSize.Width * 2;
    
    return (int) maxStringWidth + (borderWidths + 
      SystemInformation.VerticalScrollBarWidth);
  }

  public override void setScreenField(wstring *field)
  {    
    // An item equal to the field (ignoring case) wins; else FindString's case-insensitive prefix
    // match is used. When nothing matches it returns -1, which clears the selection.
    string text = StringConverter.convert(field);
    int i = this.control.FindStringExact(text);
    if (i == -1)
      i = this.control.FindString(text); 
    this.control.SelectedIndex = i;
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
  private bool hasNoSelectionItem(ScreenTemplateItem *sti)
  {
    bool noSelectionStringEmpty;
    
    // Any non-empty noSelectionString means the entry is added.
    noSelectionStringEmpty = sti->noSelectionString.isEmpty() != 0;
    
    return !noSelectionStringEmpty;        
  }

  private void appendNoSelectionItem(ScreenTemplateItem *sti)
  {
    this.appendLine(&sti->noSelectionString);
    // Selecting index 0 right after the append makes the no-selection entry the initial choice.
    this.control.SelectedIndex = 0;    
  }

  [return: MarshalAs(UnmanagedType.U1)]
  private bool hasDropDownItems(ScreenTemplateItem *sti)
  {
    int result;
    uint referenceFieldAppendType = sti->legacyDisplayList.field.appendType;
    // Any nonzero append type on the display list means items are added; zero adds none.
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
