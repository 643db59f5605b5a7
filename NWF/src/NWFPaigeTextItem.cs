/*
 * Wraps a PaigeControl as a view item for text, with sizing reported from the control's own text
 * metrics. setScreenField and setText both end in setPaigeContent with print preview off. The
 * native control is shut down before base disposal.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using std;

/// <summary>
/// A rich-document pane that is created with mode 1 and shows text set through setText.
/// </summary>
internal unsafe class NWFPaigeTextItem : NWFViewItem
{
  private PaigeControl control;
  private string text;

  public NWFPaigeTextItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    
    bool constructed = false;    
    
    try
    {      
      this.control = new PaigeControl(view, 1);
      constructed = true;
    }
    finally
    {      
      // If building the control throws, the base part is disposed before the exception leaves the
      // constructor.
      if (!constructed)
      {
        base.Dispose(true);
      }
    }
  }

  public override void shutdownControl()
  {
    this.control.shutdownNativeControl();
  }



  public override void initializeControl()
  {
    base.initializeControl();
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
    
    int textHeight = this.control.getTextHeight();
    // For a nonzero count, the height is the average line height times that count, using integer
    // division; for example, 100 / 3 * 2 = 33 * 2 = 66. With no lines in the text, or a count of
    // 0, the full text height is returned.
    if (desiredLines != 0)
    {
      int textNumLines = this.control.getTextNumLines();
      if (textNumLines != 0)
      {
        result = textHeight / textNumLines * desiredLines;
      }
      else
      {
        result = textHeight;
      }
    }
    else
    {
      result = textHeight;
    }

    return result;
  }

  public override int measureWidth()
  {
    
    return this.control.Width;
  }

  public override void setScreenField(wstring *field)
  {
    
    this.setText(field);
  }  

  public override void setText(wstring *text)
  {
    // The converted string is kept in the field, while the control receives the original wstring
    // with print preview off.
    this.text = StringConverter.convert(text);
    this.control.setPaigeContent(text, false);
  }
 
  public override Control getControl()
  {
    return this.control;
  }
  
  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose(
    [MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // When disposing, the native control is shut down, and base disposal runs even if that throws.
    // The finalizer path calls only the base.
    if (disposing)
    {
      try
      {
        this.shutdownControl();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else
    {
      base.Dispose(false);
    }
  }
}
