/*
 * Presents choice lines in a WinForms ListBox owned by a screen-template view item. Lines are
 * appended as plain strings and addressed by their zero-based index, which selection, clearing and
 * reading the selection all share. Height comes either from the item height and a line count or
 * from the control itself.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using std;

internal unsafe class NWFDocChoicesItem : NWFViewItem
{
  private ListBox control;
  
  public NWFDocChoicesItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    // If creating the ListBox throws, the base part is disposed before the exception propagates.
    bool constructed = false;    
    
    try
    {
      this.control = new ListBox();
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

  public override int measureHeight(int desiredLines)
  {
    int result;
    
    // With a positive count the height is item height times lines plus 2; for example, 13 * 5 + 2
    // = 67. Zero or a negative count returns the control's current height.
    if (desiredLines > 0)
    {
      result = this.control.ItemHeight * desiredLines + 2;
    }
    else
    {
      result = this.control.Height;
    }
    
    return result;
  }

  public override int measureWidth()
  {
    return this.control.Width;
  }

  public override int appendDocChoicesLine(wstring *theLine, 
    int itemType, int iconIndex)
  {
    return control.Items.Add(StringConverter.convert(theLine));    
  }

  public override int getSelectedIndex()
  {
    // Only the first selected index is returned, even when several are selected. -1 means nothing
    // is selected.
    if (this.control.SelectedIndices.Count > 0)
    {
      return this.control.SelectedIndices[0];
    }

    return -1;           
  }

  public override void clearLines(int startLine, int endLine)
  {
    // The pair (0, -1) empties the list; any other pair is an inclusive index range.
    if (startLine == 0 && endLine == -1)
    {
      this.control.Items.Clear();
    }
    else 
    {
      // Removing from the high end down keeps the indices still to be removed from shifting; for
      // example, (2, 4) removes 4, then 3, then 2.
      for (int i = endLine; i >= startLine; i--)
      {
        this.control.Items.RemoveAt(i);
      }
    }
  }

  public override void selectLine(int whichLine, [MarshalAs(UnmanagedType.U1)] bool onlyOne)
  {
    // An index outside the list is ignored. onlyOne clears the existing selection before the line
    // is selected.
    if (whichLine >= 0 && whichLine < this.control.Items.Count)
    {
      if (onlyOne)
      {
        this.control.ClearSelected();
      }
      this.control.SetSelected(whichLine, true);
    }
  }
  
  public override Control getControl()
  {
    return this.control;
  }
}
