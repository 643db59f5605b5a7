/*
 * Hosts a TextBox for a screen-template edit field, which may be multi-line, masked or read-only,
 * together with a native spelling checker that the constructor creates and Dispose frees.
 * initializeControl reads the template item's text, line count, flags and font, installs name
 * completion from getNamesCollection, and wires the key and text handlers. Return either submits
 * through view->nwfViewfieldEnterPressed or inserts a new line. On multi-line fields,
 * handleKeyPress completes names by hand. Each text change re-checks whether a vertical scrollbar
 * is needed. appendLine and manual completion detach that check while they edit and run it once
 * when done.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using std;

internal unsafe class NWFEditItem : NWFViewItem
{
  private TextBox control;
  private int numLines;
  private SpellingChecker *spellingChecker;
  private bool showingVerticalScrollbar;

  public NWFEditItem(
    NWFView *view, 
    ScreenTemplateItem *sti) :
    base(view, sti)
  {
    bool constructed = false;
    
    try
    {
      this.control = new TextBox();

      // Native storage of size 8 is allocated and the checker is constructed in it. If
      // construction throws, the storage is deleted before the exception continues. A null
      // allocation leaves the checker pointer null.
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
      this.showingVerticalScrollbar = false;
      constructed = true;
    }
    finally
    {
      // A throw anywhere above, including from the checker, disposes the base part before
      // propagating.
      if (!constructed)
      {
        base.Dispose(true);
      }
    }
  }

  private void destroySpellingChecker()
  {
    SpellingChecker.delete(this.spellingChecker, 8U);
  }

  public override Control getControl()
  {
    return this.control;
  }

  public override void initializeControl()
  {
    ScreenTemplateItem *sti;
    
    sti = this.screenTemplateItem;
    base.initializeControl();    
    
    string text = null;
    // isEmpty returning 0 means the item carries initial text. Otherwise text stays null and the
    // box starts empty.
    if (sti->itemData.isEmpty() == 0)
    {
      text = StringConverter.convert(&sti->itemData);
    }
    this.numLines = sti->numLines;
    
    // More than one template line makes the box multi-line with wrapping; name completion later
    // turns wrapping back off.
    if (this.numLines > 1)
    {        
      this.control.Multiline = true;
      this.control.WordWrap = true;
    }
   
    // Flag bit 262144 masks input with '*'. Flag bit 256 makes the field read-only and gives it a
    // vertical scrollbar.
    if ((sti->flags & 262144U) != 0U)
    {
      this.control.PasswordChar = '*';
    }
    if ((sti->flags & 256U) != 0U)
    {
      this.control.ReadOnly = true;
      this.control.ScrollBars = ScrollBars.Vertical;
    }
    if (this.autoCompleteNames())
    {
      this.control.WordWrap = false;
    }
    // An empty ContextMenu is assigned in place of the control's default one.
    this.control.ContextMenu = new ContextMenu();
    this.control.Text = text;
    this.control.AutoSize = false;
    this.control.Font = this.fontBuilder->createFont(&sti->fontName, sti->fontPointSize, sti->fontSpecifiers);
    // The names collection is installed as the custom source even when completion is off, because
    // handleKeyPress reads it directly for multi-line fields.
    this.control.AutoCompleteSource = AutoCompleteSource.CustomSource;
    this.control.AutoCompleteCustomSource = this.getNamesCollection();
    // The built-in mode stays off multi-line fields: under Mono it takes their Return key, and
    // handleKeyPress completes names on them by hand.
    if (this.autoCompleteNames() && !this.control.Multiline)
    {
      this.control.AutoCompleteMode = AutoCompleteMode.Append;
    }
    // TextChanged runs handleItemChangesMade before handleTextChanged, in the order they are added
    // here.
    this.control.PreviewKeyDown += new PreviewKeyDownEventHandler(this.handlePreviewKeyDown);
    this.control.KeyDown += new KeyEventHandler(this.handleKeyDown);
    this.control.KeyPress += new KeyPressEventHandler(this.handleKeyPress);
    this.control.TextChanged += new EventHandler(this.handleItemChangesMade);
    this.control.TextChanged += new EventHandler(this.handleTextChanged);
    this.control.Validating += new System.ComponentModel.CancelEventHandler(this.handleValidating);
    this.control.Enter += new EventHandler(this.handleEnter);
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

  public override void spellcheckInteractively()
  {
    SpellingChecker.spellcheckInteractively(this.spellingChecker, this.control);
  }

  public override int countLines()
  {
    return this.control.Lines.Length;
  }

  public override int appendLine(wstring *theLine)
  {
    // handleTextChanged is detached while the line is added, and the scrollbar check runs once at
    // the end. handleItemChangesMade stays attached. A newline separator is written only when text
    // already exists, so the first line has no leading break.
    this.control.TextChanged -= new EventHandler(this.handleTextChanged);
    
    if (this.control.Text.Length > 0)
    {
      this.control.AppendText(Environment.NewLine);      
    }
    this.control.AppendText(StringConverter.convert(theLine));
    this.control.TextChanged += new EventHandler(this.handleTextChanged);
    this.checkForVerticalScrollbar();
    return 0;
  }

  public override void setScreenField(wstring *field)
  {
    this.setText(field);
  }

  public override void setText(wstring *text)
  {
    this.control.Text = StringConverter.convert(text);
  }

  public void handlePreviewKeyDown(
    object sender, 
    PreviewKeyDownEventArgs e)
  {
    if (e.KeyCode == Keys.Return)
    {
      // Marking Return as an input key lets it reach handleKeyDown and handleKeyPress instead of
      // being treated as a dialog key.
      e.IsInputKey = true;
    }
  }

  public void handleKeyDown(object sender, KeyEventArgs e)
  {
    if (e.KeyCode == Keys.Return)
    {      
      // Return submits the field when it is single-line or when flag bit 32 is set. The early
      // return skips the completion-mode update below.
      if (!this.control.Multiline || (this.screenTemplateItem->flags & 32U) != 0U)
      {
        e.Handled = true;
        view->nwfViewfieldEnterPressed();
        return;
      }      
    }   
    
    // The completion mode is re-asserted on every key, so the setting follows autoCompleteNames()
    // even if that result changes after initialisation; multi-line fields keep it off.
    if (this.autoCompleteNames() && !this.control.Multiline)
    {      
      if (this.control.AutoCompleteMode != 
        AutoCompleteMode.Append)
      {
        this.control.AutoCompleteMode = AutoCompleteMode.Append;
      }      
    }
    else if (this.control.AutoCompleteMode != AutoCompleteMode.None)
    {
      this.control.AutoCompleteMode = AutoCompleteMode.None;
    }
  }
     
  public void handleKeyPress(object sender, KeyPressEventArgs e)
  {
    if (e.KeyChar == '\r')
    {      
      // The KeyPress for a submitting Return is marked handled, so the control never receives it.
      if (!this.control.Multiline || (this.screenTemplateItem->flags & 32U) != 0U)
      {
        e.Handled = true;
        return;
      }      
    }   

    if (this.autoCompleteNames() && this.control.Multiline)
    {      
      // Backspace is excluded, so deleting characters never triggers a completion.
      if (e.KeyChar != '\b')          
      {
        // The selection's start and end positions are turned into line numbers and line-start
        // offsets, which are needed to find the text typed so far on the current line.
        int selection_start = this.control.SelectionStart;
        int selection_end = this.control.SelectionLength + 
          this.control.SelectionStart;

        // Mono's TextBox.GetLineFromCharIndex counts lines from 1 (.NET's from 0, as Lines does),
        // so the line of index 0 is taken off.
        int first_line = this.control.GetLineFromCharIndex(0);
        int line_begin = this.control.GetLineFromCharIndex(selection_start) - first_line;
        
        int line_start_pos = 
          this.control.GetFirstCharIndexFromLine(line_begin);
        
        int line_end = this.control.GetLineFromCharIndex(selection_end) - first_line;

        int line_end_pos = this.control.GetFirstCharIndexFromLine(line_end);
        
        int line_end_index;
        // An empty box has no lines, so the line end is taken as position 0.
        if (this.control.Lines.Length == 0)
        {
          line_end_index = 0;
        }
        else
        {
          line_end_index = 
            this.control.Lines[line_end].Length + line_end_pos;
        }
        
        // Completion runs only when the selection ends exactly at the end of its line, that is,
        // when any selection is the tail of the current line.
        if (line_end_index == selection_end)
        {
          // Return at a line end moves the caret to that end. If a completion was selected, the
          // key is consumed so the suggestion is accepted without a new line; with no selection,
          // Return goes through and starts a new line.
          if (e.KeyChar == '\r')
          {            
            this.control.SelectionStart = line_end_index;
            this.control.SelectionLength = 0;            
            if (selection_start != selection_end)
            {
              e.Handled = true;              
            }            
          }
          else
          {
            // The prefix is the line's text up to the caret plus the typed character; for example,
            // with "ab" typed at the start of a line and 'c' pressed, the prefix is "abc".
            string prefix = this.control.Text.Substring(line_start_pos,
              selection_start - line_start_pos);                    
            
            prefix = prefix + e.KeyChar;

            string match = null;
            
            // The first entry in source order whose leading characters equal the prefix wins. This
            // String.Compare overload is case-sensitive and uses the current culture, and an entry
            // shorter than the prefix never matches.
            foreach (string s in this.control.AutoCompleteCustomSource)
            {              
              if (0 == String.Compare(s, 0, prefix, 0, 
                prefix.Length))
              {
                match = s;
                break;                
              }
            }
            
            if (match != null)
            {
              // handleTextChanged is detached during the rewrite and re-attached afterwards, and
              // the scrollbar check then runs once.
              this.control.TextChanged -= 
                new EventHandler(this.handleTextChanged);
              e.Handled = true;
              if (this.control.Lines.Length == 0)
              {
                this.control.Text = match;
              }
              else
              {
                // The whole current line is replaced by the match; for example, the line "ab"
                // starting at 0 becomes "abcdef" when "abcdef" matches.
                string line = this.control.Text.Remove(line_start_pos, 
                  line_end_index - line_start_pos);

                this.control.Text = line.Insert(line_start_pos, match);
              }

              // The selection covers only the suggested remainder: start = 2 + 1 = 3 and length =
              // 0 - 2 + 6 - 1 = 3, which selects "def" so further typing overwrites it.
              this.control.SelectionStart = selection_start + 1;
              this.control.SelectionLength = line_start_pos -
                selection_start + match.Length - 1;
              
              this.control.ScrollToCaret();
              this.control.TextChanged += new EventHandler(this.handleTextChanged);
              this.checkForVerticalScrollbar();              
            }
          }
        }       
      }
    }
  }
  
  public void handleEnter(object sender, EventArgs e)
  {
    this.control.SelectAll();
  }
  
  public void handleTextChanged(object sender, EventArgs e)
  {
    this.checkForVerticalScrollbar();
  }

  protected void checkForVerticalScrollbar()
  {
    bool showVerticalScrollbar = false;
    int numLines = this.control.Lines.Length;

    if (numLines > 1)
    {
      short lineHeight;

      Point upperLeftFirstLine = this.control.GetPositionFromCharIndex(
        this.control.GetFirstCharIndexFromLine(0));

      Point topOfSecondLine = this.control.GetPositionFromCharIndex(
        this.control.GetFirstCharIndexFromLine(1));

      lineHeight = (short) ((short) topOfSecondLine.Y - 
        (short) upperLeftFirstLine.Y);

      Size controlSize = this.control.ClientSize;
      showVerticalScrollbar = (lineHeight * numLines) >
        (controlSize.Height - 6);
    }
    
    // ScrollBars is set only when the needed state changes. The Enter handler, which selects all
    // text, is detached during the assignment and re-attached afterwards.
    if (showVerticalScrollbar != this.showingVerticalScrollbar)
    {
      this.showingVerticalScrollbar = showVerticalScrollbar;
      this.control.Enter -= new EventHandler(this.handleEnter);
      this.control.ScrollBars = showVerticalScrollbar ? ScrollBars.Vertical :
        ScrollBars.None;
      this.control.Enter += new EventHandler(this.handleEnter);
    }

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
