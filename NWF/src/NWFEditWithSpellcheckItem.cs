/*
 * Hosts a RichTextBox for a screen-template edit field whose owned native spelling checker
 * re-marks misspellings on every text change, selection change and focus entry. A right-click asks
 * the checker for suggestions at the mouse position. The constructor allocates the checker and
 * Dispose deletes it. initializeControl takes text, line count and font from the template item and
 * wires the handlers. Return submits through view->nwfViewfieldEnterPressed on single-line fields
 * or when flag bit 32 is set, and a fixed set of Ctrl shortcuts is kept from the control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Runtime.ExceptionServices;
using std;

internal unsafe class NWFEditWithSpellcheckItem : NWFViewItem
{
  private RichTextBox control;
  private int numLines;
  private SpellingChecker *spellingChecker;
  
  public NWFEditWithSpellcheckItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    bool constructed = false;   
    
    try
    {
      this.control = new RichTextBox();

      // The checker is built in native storage of size 8. If construction throws, the storage is
      // deleted; a null allocation leaves the pointer null.
      SpellingChecker *allocated = (SpellingChecker *) SpellingChecker.@new(8U);
      bool checkerConstructed = false;
      SpellingChecker *checker;
      
      try
      {
        if (allocated != null)
        {
          checker = SpellingChecker.construct(allocated);
        }
        else
        {
          checker = null;
        }
        checkerConstructed = true;
      }
      finally
      {        
        if (!checkerConstructed)
        {          
          SpellingChecker.delete(allocated, 8U);
        }
      }

      this.spellingChecker = checker;
      constructed = true;
    }
    finally
    {      
      if (!constructed)
      {        
        // Any throw above disposes the base part before leaving the constructor.
        base.Dispose(true);
      }
    }
    
  }
 
  private void destroySpellingChecker()
  {
    SpellingChecker.delete(this.spellingChecker, 8U);    
  }

  public override void initializeControl()
  {
    ScreenTemplateItem *sti;    
        
    sti = this.screenTemplateItem;
    base.initializeControl();    
    
    string text = null;
    // isEmpty returning 0 means there is initial text to show. Otherwise Text is set to null and
    // the box starts empty.
    if (sti->itemData.isEmpty() == 0)
    {
      text = StringConverter.convert(&sti->itemData);
    }
         
    this.numLines = sti->numLines;
    
    if (this.numLines > 1)
    {        
      this.control.Multiline = true;
    }     
    
    this.control.Text = text;
    
    this.control.AutoSize = false;
  
    this.control.Font = this.fontBuilder->createFont(&sti->fontName,
      sti->fontPointSize, sti->fontSpecifiers);
    // markMisspellings runs from three events, so marks stay current after typing, caret moves and
    // focus entry. TextChanged also reports edits through handleItemChangesMade.
    this.control.PreviewKeyDown += 
      new PreviewKeyDownEventHandler(this.previewKeyDown);
    this.control.KeyDown += new KeyEventHandler(this.keyDown);
    this.control.TextChanged += new EventHandler(this.textChanged);
    this.control.MouseUp += new MouseEventHandler(this.mouseUp);
    this.control.SelectionChanged += 
      new EventHandler(this.selectionChanged);
    this.control.Enter += new EventHandler(this.enter);  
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

  public override int getEntryType()
  {
    return this.screenTemplateItem->entryType;
  }

  public override void undo()
  {
    this.control.Undo();
  }

  public override void copy()
  {
    this.control.Copy();
  }

  public override void cut()
  {
    this.control.Cut();
  }

  public override void paste()
  {
    this.control.Paste();
  }

  public override void clear()
  {
    this.control.Clear();
  }

  public override void selectAll()
  {
    this.control.SelectAll();
  }

  public override void spellcheck()
  {
    SpellingChecker.spellcheck(this.spellingChecker, this.control);
  }

  public override void spellcheckInteractively()
  {
    SpellingChecker.spellcheckInteractively(this.spellingChecker, control);
  }

  public override void setScreenField(wstring *field)
  {
    this.setText(field);
  }

  public override void setText(wstring *text)
  {
    this.control.Text = StringConverter.convert(text);
  }
 
  public void previewKeyDown(
    object sender, 
    PreviewKeyDownEventArgs e)
  {
    if (e.KeyCode == Keys.Return)
    {
      e.IsInputKey = true;
    }
  }

  public void keyDown(object sender, KeyEventArgs e)
  {
    if (e.Control)
    {
      // These Ctrl combinations are marked handled, so the control does not act on them; all other
      // Ctrl keys pass through.
      switch (e.KeyCode)
      {
        case Keys.D1:
        case Keys.D2:
        case Keys.D5:
        case Keys.E:
        case Keys.J:
        case Keys.L:
        case Keys.R:
        case Keys.Oemplus:
        {
          e.Handled = true;          
          break;
        }
        default:
        {          
          break;
        }
        
      }        
    }
          
    if (e.KeyCode == Keys.Return)
    {
      // Return is consumed and submits the field when the box is single-line or flag bit 32 is
      // set. Otherwise it inserts a new line.
      if (!this.control.Multiline || ((this.screenTemplateItem->flags & 32U) != 0U))
      {
        e.Handled = true;
        view->nwfViewfieldEnterPressed();
      }      
    }    
  }

  public void textChanged(object sender, EventArgs e)
  {
    SpellingChecker.markMisspellings(this.spellingChecker, this.control);
  }
    
  public void mouseUp(object sender, MouseEventArgs e)
  {
    // Only a right-button release shows suggestions, using the click's client coordinates.
    if (e.Button == MouseButtons.Right)
    {      
      SpellingChecker.showSuggestions(this.spellingChecker, this.control, e.X, e.Y);
    }
  }

  public void selectionChanged(object sender, EventArgs e)
  {
    SpellingChecker.markMisspellings(this.spellingChecker, this.control);
  }

  public void enter(object sender, EventArgs e)
  {
    SpellingChecker.markMisspellings(this.spellingChecker, this.control);
  }

  public override Control getControl()
  {
    return this.control;
  }  
  
  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose(
    [MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // When disposing, the native checker is deleted, and base disposal runs even if that throws.
    // The finalizer path calls only the base.
    if (disposing)
    {
      try
      {
        this.destroySpellingChecker();        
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
