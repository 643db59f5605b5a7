/*
 * Embeds a PaigeControl, built from the view and the template item's data2, as a view item that
 * shows PML content. initializeControl registers the control under this item's ID after base
 * initialisation and then sets its properties. setPML and refreshWithPrintOptions pass straight to
 * the control. The native side is shut down both through shutdownControl and before base disposal.
 */
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using std;

internal unsafe class NWFPaigeItem : NWFViewItem  
{
  private PaigeControl control;

  public NWFPaigeItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    bool constructed = false;
       
    try
    {
      // If building the PaigeControl throws, the base part is disposed before the exception
      // propagates.
      this.control = new PaigeControl(view, sti->data2);
      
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

  public override void shutdownControl()
  {
    this.control.shutdownNativeControl();
  }

  public override void initializeControl()
  {
    base.initializeControl();    
    
    // Registration needs the item ID, so it follows base initialisation, and properties are set
    // only after registration.
    this.control.registerControl(getItemID());      
    this.control.setPaigeProperties();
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

  public override void setPML(wstring *pml, 
    [MarshalAs(UnmanagedType.U1)]bool isPrintPreview)
  {    
    // The PML wstring goes to the control unconverted, together with the print-preview flag.
    this.control.setPaigeContent(pml, isPrintPreview);
  }
  
  public override void refreshWithPrintOptions()
  {
    this.control.refreshWithPrintOptions();    
  }

  
  public override Control getControl()
  {
    return this.control;
  }
  
  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose(
    [MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // When disposing, the native control is shut down first, and base disposal runs even if the
    // shutdown throws. The finalizer path calls only the base.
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
