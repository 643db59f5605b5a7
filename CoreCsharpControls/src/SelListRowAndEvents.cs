/*
 * Implements one row of a single-select list as a custom-painted WinForms user control, along with
 * the delegate and event arguments its events use. A row holds a RowItemArray whose items are laid
 * out left to right, each drawn as text, an action button image or a graphic, with an optional
 * delete button drawn on the right. Mouse handlers move the row through the States values, which
 * pick the background and delete-button images, and set press flags that OnMouseUp turns into
 * RowClicked, RowDeleted or RowRightClicked. Two timers raise RowMouseHover and show per-column
 * tooltips while the pointer rests; RowItems needs to be set before the row is resized or painted,
 * since both read RowItems.Count.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CoreCsharpControls
{
  /// <summary>
  /// Signature shared by every row event; the sender is the SelListRow raising it.
  /// </summary>
  public delegate void SelListEventHandler(object sender, SelListEventArgs e);

  /// <summary>
  /// A fresh instance is built for each raised event, filled from the row's index and user
  /// reference.
  /// </summary>
  public class SelListEventArgs : System.EventArgs
  {
    public int RowIndex { get; set; }
    public object UserReference { get; set; }
  }
# region Users Documentation
  /// <summary>
  ///   Description         : User defined control to generate list with single select functionality.
  /// </summary>
#endregion

  public class SelListRow : System.Windows.Forms.UserControl
  {
    # region View Renderers

    /// <summary>
    /// Values are cast to int to index the background and delete-button image arrays, which are
    /// sized by the number of names here; each Selected value is the counterpart the Selected
    /// setter maps the plain value above it to.
    /// </summary>
    public enum States
    {
      Normal,
      Hover,
      Pushed,
      Selected,
      SelectedHover,
      SelectedPushed,
      Disabled,
      Invisible
    };

    #endregion

    #region Private Variables

    Timer               hoverTimer;           // How long to hover before hoverEvent
    Timer               tooltipHoverTimer;    // How long to hover before showing tooltip
    Point               lastMouseLocation;    // To compute the distance the mouse has traveled (to reset hover and tooltip hover)
    /// <summary>
    /// Pixels the pointer may drift on either axis before the hover timers restart: a move from
    /// (10,10) to (14,10) keeps them running, and one to (15,10) restarts them.
    /// </summary>
    const int           hoverTolerance = 4;

    public ListBox      lb; // the owning ListBox
    /// <summary>
    /// Reported as RowIndex in every event this row raises; only the constructor sets it.
    /// </summary>
    private int         m_index;
    /// <summary>
    /// The caller's object, handed back as UserReference in every event.
    /// </summary>
    private object      m_userReference;

    /// <summary>
    /// Indexed by (int)States; the Disabled and Invisible entries stay null, so those states show
    /// no background image.
    /// </summary>
    private Image[]     m_bkgImages;
    /// <summary>
    /// Indexed by (int)States; the Disabled and Invisible entries are null, so the delete button is
    /// not drawn in those states.
    /// </summary>
    private Image[]     m_delButtonImages;
    private bool        m_hasDeleteButton;  // Does this row have a delete button on the right?
    private Point       m_deleteButtonLocation; // if hasDeleteButton, where should the delete button be drawn?
    private States      m_deleteButtonState;
    private Image       m_curDeleteButtonImage;

    /// <summary>
    /// Starts as Normal, the first enum value, until a setter or mouse handler changes it.
    /// </summary>
    private States      m_state;
    private bool        m_selectable;       // is this row selectable
    private bool        m_selected;         // is this row selected
    private bool        m_hasFocus;         // does the list box that has this row have focus

    /// <summary>
    /// Set when a press starts on the row outside the delete button; OnMouseMove reads it for the
    /// pushed look and OnMouseUp reads it to raise RowClicked, then clears it.
    /// </summary>
    private bool clicked = false;

    /// <summary>
    /// Static rows ignore State changes and mouse input but still paint their items.
    /// </summary>
    private bool m_isStatic;
    /// <summary>
    /// Blank rows paint no items and ignore mouse input and State changes.
    /// </summary>
    private bool m_isBlank;

    private RowItemArray m_rowItems;

    /// <summary>
    /// Set when a press starts on the delete button; OnMouseUp raises RowDeleted only if the
    /// release is on the button as well.
    /// </summary>
    bool deleteButtonClicked;

    #endregion Private Variables

    #region Constructors

    /// <summary>
    /// The timers are created before anything else because Dispose and the mouse handlers use them
    /// whether or not images were supplied; the image arrays are built only when controlGraphics is
    /// given.
    /// </summary>
    public SelListRow(int rowIndex, object userReference, SelListGraphics controlGraphics)
    {
      hoverTimer = new System.Windows.Forms.Timer();
      // Uses the system hover delay, so RowMouseHover fires after the same wait as standard hover.
      hoverTimer.Interval = SystemInformation.MouseHoverTime;
      hoverTimer.Tick += new System.EventHandler(hoverTimer_Tick);

      tooltipHoverTimer = new System.Windows.Forms.Timer();
      // Tooltips wait a fixed 800 ms rather than the system hover time.
      tooltipHoverTimer.Interval = 800;
      tooltipHoverTimer.Tick += new System.EventHandler(tooltipHoverTimer_Tick);

      m_index = rowIndex;
      m_userReference = userReference;
      HasFocus = false;

      if (controlGraphics != null)
      {
        // One slot per enum name, so any (int)state is a valid index.
        m_bkgImages = new Image[Enum.GetNames(typeof(States)).Length];
        m_bkgImages[(int)States.Normal] = controlGraphics.NormalBackground;
        m_bkgImages[(int)States.Hover] = controlGraphics.HoverBackground;
        m_bkgImages[(int)States.Pushed] = controlGraphics.ClickedBackground;
        m_bkgImages[(int)States.Selected] = controlGraphics.SelectedNormalBackground;
        m_bkgImages[(int)States.SelectedHover] = controlGraphics.SelectedHoverBackground;
        m_bkgImages[(int)States.SelectedPushed] = controlGraphics.SelectedClickedBackground;

        m_delButtonImages = new Image[Enum.GetNames(typeof(States)).Length];
        m_delButtonImages[(int)States.Normal] = controlGraphics.DelButtonNormal;
        m_delButtonImages[(int)States.Hover] = controlGraphics.DelButtonHover;
        m_delButtonImages[(int)States.Pushed] = controlGraphics.DelButtonClicked;
        m_delButtonImages[(int)States.Selected] = controlGraphics.DelButtonSelectedNormal;
        m_delButtonImages[(int)States.SelectedHover] = controlGraphics.DelButtonSelectedHover;
        m_delButtonImages[(int)States.SelectedPushed] = controlGraphics.DelButtonSelectedClicked;
        // The null entry makes an invisible delete button paint nothing in OnPaint.
        m_delButtonImages[(int)States.Invisible] = null;

        // m_state is still Normal at this point, so this selects the normal background.
        this.BackgroundImage = m_bkgImages[(int)m_state];

        // m_hasDeleteButton is already false, so this call changes nothing and computes no
        // location.
        HasDeleteButton = false;
        // m_deleteButtonState starts as Normal, so this does change it: the button image becomes
        // null and an area at the default (0,0) location is invalidated.
        DeleteButtonState = States.Invisible;
      }

      // User painting with double buffering and all painting in WM_PAINT lets the background image
      // and the OnPaint output draw without flicker, and ResizeRedraw repaints the whole row on
      // each resize.
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
      DeleteButtonToolTip = "Delete";           // set default
    }

    /// <summary>
    /// Timers are stopped before the base dispose so no Tick runs on a disposed row. RemoveAll
    /// clears every tooltip the provider holds, not only this row's.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      hoverTimer.Stop();
      tooltipHoverTimer.Stop();
      if (ToolTipProvider != null)
      {
        ToolTipProvider.RemoveAll();
      }
      base.Dispose(disposing);
    }
    #endregion Constructors

    #region Overridden Methods

    /// <summary>
    /// 120 by 24 pixels when no size is given.
    /// </summary>
    protected override System.Drawing.Size DefaultSize
    {
      get { return new System.Drawing.Size(120, 24); }
    }

    /// <summary>
    /// Lays the items out from left to right along a running startX and draws each one by its exact
    /// runtime type, then draws the focus rectangle and the delete button over the background image
    /// chosen by State.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
    {
      base.OnPaint(pe);

      if (IsBlank)
      {
        return;
      }

      int startX = 0;
      for (int i = 0; i < RowItems.Count; i++)
      {
        RowItem rowItem = RowItems[i];

        // draw this RowItem to the left of startX. 
        int x = startX;
        // A left-aligned item starts Offset pixels after the previous one; a right-aligned item is
        // placed Offset pixels from the right edge, whatever startX is.
        if (rowItem.Alignment == RowItem.Alignments.leftAlign)
        {
          x += rowItem.Offset;
        }
        else if (rowItem.Alignment == RowItem.Alignments.rightAlign)
        {
          x = this.Width - rowItem.Offset; // we work backwards
        }
        else
        {
          throw new NotImplementedException();
        }

        int w;
        // A positive WidthProportion is a percentage of the width left after FixedColumnsWidth:
        // Width 300, FixedColumnsWidth 100 and proportion 50 give w = 100. Otherwise the item's
        // own Width is used.
        if (rowItem.WidthProportion > 0)
        {
          w = (this.Width - FixedColumnsWidth) * rowItem.WidthProportion / 100;
        }
        else
        {
          w = rowItem.Width;
        }

        // Exact type comparison rather than an is-check, so a subclass of RowItem,
        // ActionButtonItem or GraphicItem matches no branch and draws nothing, though it still
        // advances startX by its width.
        if (typeof(RowItem) == rowItem.GetType())
        {
          System.Drawing.SolidBrush br;
          if (Selected == false)
          {
            br = new System.Drawing.SolidBrush(rowItem.NormalColor);
          }
          else
          {
            br = new System.Drawing.SolidBrush(rowItem.SelectedColor);
          }

          // The layout rectangle spans the full row height, so the centre line alignment centres
          // the text vertically, and NoWrap with ellipsis trimming cuts overlong text to w.
          StringFormat drawFormat = new StringFormat(StringFormatFlags.NoWrap);
          drawFormat.Alignment = StringAlignment.Near;
          drawFormat.LineAlignment = StringAlignment.Center;
          drawFormat.Trimming = StringTrimming.EllipsisCharacter;

          RectangleF layoutRectangle = new RectangleF(x, 0, w, this.Height);

          pe.Graphics.DrawString(rowItem.ToString(), rowItem.Font, br, layoutRectangle, drawFormat);
          // A new brush and format are created for each item, so both are disposed within the same
          // pass.
          br.Dispose();
          drawFormat.Dispose();
        }
        else if (typeof(ActionButtonItem) == rowItem.GetType())
        {
          ActionButtonItem item = (ActionButtonItem)rowItem;
          Image img = null;
          // Normal and Selected rows show the button only when it is not hover-only; Disabled and
          // Invisible leave img null, so nothing is drawn.
          if (State == States.Normal || State == States.Selected)
          {
            if (item.VisibleOnlyOnHover == false)
            {
              img = item.NormalImage;
            }
          }

          if (State == States.Hover || State == States.SelectedHover)
          {
            img = item.HoverImage;
          }
          else if (State == States.Pushed || State == States.SelectedPushed)
          {
            img = item.ClickedImage;
          }

          if (img != null)
          {
            // Centred vertically: row height 24 and image height 16 give y = 4.
            int y = (this.Height - img.Height) / 2;
            pe.Graphics.DrawImage(img, x, y);
          }
        }
        else if (typeof(GraphicItem) == rowItem.GetType())
        {
          GraphicItem graphicItem = (GraphicItem)rowItem;

          Image img = null;
          if (State == States.Normal || State == States.Selected)
          {
            img = graphicItem.NormalImage;
          }

          if (State == States.Hover || State == States.SelectedHover)
          {
            img = graphicItem.HoverImage;
          }
          else if (State == States.Pushed || State == States.SelectedPushed)
          {
            img = graphicItem.ClickedImage;
          }
          else if (State == States.Disabled)
          {
            // Unlike an action button, a graphic still shows its normal image when the row is
            // disabled.
            img = graphicItem.NormalImage;
          }

          if (img != null)
          {
            int y = (this.Height - img.Height) / 2;
            pe.Graphics.DrawImage(img, x, y);
          }
        }

        // for next loop, mark null remaining with to be used from this RowItem
        startX = x + w;

      } // end for each RowItem. NOTE : highly inefficient as it does not clip the non changing area.


      // Draw the focus rectangle
      if (HasFocus)
      {
        // Draw a rectangle outside the list items
        int visualOffset = 3;  // Distance on all four sides from the arrow-bearing rectangle
        // Inset 3 pixels on every side: a 120 by 24 row gives a rectangle at (3,3) sized 114 by
        // 18.
        Rectangle focusRect = new Rectangle(visualOffset, visualOffset, this.Width - (2 * visualOffset), this.Height - (2 * visualOffset));
        // The width is reduced by the image for the current button state, so with a 16-pixel
        // button the 114-pixel rectangle above becomes 98 wide.
        if (HasDeleteButton &&
            m_deleteButtonState != States.Invisible)
        {
          // do not overlap items in the close box
          focusRect.Width -= m_delButtonImages[(int)m_deleteButtonState].Width;      
        }

        ControlPaint.DrawFocusRectangle(pe.Graphics, focusRect, this.ForeColor, Color.Empty);
      }

      // The Invisible slot is null, so hiding the button needs only a state change and a repaint.
      if (HasDeleteButton &&
        m_delButtonImages[(int)m_deleteButtonState] != null)
      {
        pe.Graphics.DrawImage(m_delButtonImages[(int)m_deleteButtonState], m_deleteButtonLocation);
      }

    }

    /// <summary>
    /// Hit-tests against the Normal image's size at m_deleteButtonLocation, whatever the current
    /// button state. Both edges are inclusive, so a 16-pixel button at X 258 accepts x from 258 to
    /// 274.
    /// </summary>
    private bool inDeleteButton(int x, int y)
    {
      return (x >= m_deleteButtonLocation.X && x <= m_deleteButtonLocation.X + m_delButtonImages[(int)States.Normal].Width && // Are we in the X range?
              y >= m_deleteButtonLocation.Y && y <= m_deleteButtonLocation.Y + m_delButtonImages[(int)States.Normal].Height);// Are we in the Y Range also?
    }


    #endregion Overridden Methods

    #region Properties

    public object UserReference
    {
      set { m_userReference = value; }
      get { return m_userReference; }
    }

    /// <summary>
    /// Turning the button on computes its location from the current Width and RowItems, so it
    /// should be set after both; turning it off keeps the old location.
    /// </summary>
    public bool HasDeleteButton
    {
      set
      {
        if (m_hasDeleteButton != value) // only if it has changed...
        {
          if (value == true) // Yikes run through all RowItems to calculate m_deleteButtonLocation 
          {
            int gap;
            // With several items the button is centred in the space right of the last item, less 8
            // pixels. Width 300, items ending at 240 and a 16-pixel button give gap 52 and x 300 -
            // 16 - 26 = 258.
            if (RowItems.Count != 1)
            {
              int startX = 0;
              for (int i = 0; i < RowItems.Count; i++)
              {
                RowItem rowItem = RowItems[i];

                // draw this RowItem to the left of startX. 
                int x = startX;
                if (rowItem.Alignment == RowItem.Alignments.leftAlign)
                {
                  x += rowItem.Offset;
                }
                else if (rowItem.Alignment == RowItem.Alignments.rightAlign)
                {
                  x = this.Width - rowItem.Offset; // we work backwards
                }
                else
                {
                  throw new NotImplementedException();
                }

                int w;
                if (rowItem.WidthProportion > 0)
                {
                  w = (this.Width - FixedColumnsWidth) * rowItem.WidthProportion / 100;
                }
                else
                {
                  w = rowItem.Width;
                }

                startX = x + w;

              } // end for each RowItem.

              gap = this.Size.Width - startX;
              gap -= 8;
            }
            else
            {
              // A single item fills the row, so a fixed gap is used: a 16-pixel button gives gap
              // 15 and x Width - 16 - 7.
              gap = m_delButtonImages[(int)States.Normal].Width - 1;
            }

            // x sits half the gap left of where a right-flush button would be, and y centres the
            // Normal image within the row height.
            m_deleteButtonLocation = new Point((this.Size.Width - m_delButtonImages[(int)States.Normal].Width - (gap / 2)),
                                              (this.Height - m_delButtonImages[(int)States.Normal].Height) / 2);
          }
          m_hasDeleteButton = value;
          // Repaints the whole row, because both the button and the focus rectangle width change.
          Invalidate();
        }
      }
      get { return m_hasDeleteButton; }
    }

    /// <summary>
    /// Lets the owner reserve space for the button; it is 0 when the row has none.
    /// </summary>
    public int DeleteButtonWidth
    {
      get
      {
        if (HasDeleteButton)
        {
          return m_delButtonImages[(int)States.Normal].Width;
        }
        return 0;
      }
    }

    /// <summary>
    /// Ignored for static and blank rows, so their look stays fixed. A real change sets Enabled,
    /// which is false only for Disabled, swaps the background image and repaints the whole row.
    /// </summary>
    public States State
    {
      set
      {
        if (IsStatic || IsBlank)
        {
          return;
        }
        if (m_state != value)
        {
          this.Enabled = value != States.Disabled;
          m_state = value;
          this.BackgroundImage = m_bkgImages[(int)m_state];
          m_curDeleteButtonImage = m_delButtonImages[(int)m_state];
          Invalidate();
        }
      }
      get { return m_state; }
    }

    /// <summary>
    /// Only the button's rectangle is repainted, sized from the Normal image; the repaint is
    /// skipped when that image is missing.
    /// </summary>
    public States DeleteButtonState
    {
      set
      {
        if (m_deleteButtonState != value)
        {
          m_deleteButtonState = value;
          m_curDeleteButtonImage = m_delButtonImages[(int)m_deleteButtonState];
          if (m_delButtonImages[(int)States.Normal] != null)
          {
            Rectangle refreshArea = new Rectangle(m_deleteButtonLocation, m_delButtonImages[(int)States.Normal].Size);
            Invalidate(refreshArea); // invalidate the immediate button's area
          }
        }
      }
      get { return m_deleteButtonState; }
    }

    public bool IsBlank
    {
      set { m_isBlank = value; }
      get { return m_isBlank; }
    }

    public bool IsStatic
    {
      set { m_isStatic = value; }
      get { return m_isStatic; }
    }

    public bool Selectable
    {
      set { m_selectable = value; }
      get { return m_selectable; }
    }

    /// <summary>
    /// Moves State to its selected or unselected counterpart, so Hover becomes SelectedHover and
    /// back. Disabled and Invisible are left alone, and for static or blank rows the State setter
    /// ignores the change while m_selected still updates.
    /// </summary>
    public bool Selected
    {
      set
      {
        if (m_selected != value)
        {
          m_selected = value;
          if (m_selected == true)
          {
            switch (State)
            {
              case States.Normal: State = States.Selected; break;
              case States.Hover: State = States.SelectedHover; break;
              case States.Pushed: State = States.SelectedPushed; break;
            }
          }
          else
          {
            switch (State)
            {
              case States.Selected: State = States.Normal; break;
              case States.SelectedHover: State = States.Hover; break;
              case States.SelectedPushed: State = States.Pushed; break;
            }
          }
        }

      }
      get { return m_selected; }
    }

    /// <summary>
    /// Set from outside. It only affects the focus rectangle in OnPaint and the look OnMouseLeave
    /// leaves behind, and changing it does not repaint.
    /// </summary>
    public bool HasFocus
    {
      set { m_hasFocus = value; }
      get { return m_hasFocus; }
    }

    public float TextLeftMargin { set; get; }
    /// <summary>
    /// Pixels taken by fixed-width columns; proportional columns in the layout loops share whatever
    /// is left of Width.
    /// </summary>
    public int FixedColumnsWidth { set; get; }

    /// <summary>
    /// Collection of <see cref="RowItem"/>s
    /// </summary>
    public RowItemArray RowItems
    {
      // Assigning this recomputes which items need overflow tooltips by measuring their text, so
      // the value must not be null.
      set
      {
        m_rowItems = value;
        SetRowItemToolTips();
      }
      get { return m_rowItems; }
    }

    /// <summary>
    /// If set, then ToolTips will be shown on hover. Else, they will not be shown.
    /// </summary>
    public ToolTip ToolTipProvider { set; get; }

    /// <summary>
    /// (Default - "Delete") 
    /// </summary>
    public String DeleteButtonToolTip { set; get; }

    #endregion Properties

    #region Mouse Event Notifiers

    /// <summary>
    /// Starts both hover timers and gives the row its hover look; the delete button appears in its
    /// plain normal or selected look until the pointer is over it.
    /// </summary>
    protected override void OnMouseEnter(System.EventArgs e)
    {
      if (IsBlank ||
          IsStatic ||
          State == States.Disabled)
      {
        base.OnMouseEnter(e);
        return;
      }
      hoverTimer.Start();
      tooltipHoverTimer.Start();

      if (Selected == true)
      {
        State = States.SelectedHover;
        if (HasDeleteButton == true)
        {
          DeleteButtonState = States.Selected;
        }
      }
      else
      {
        State = States.Hover;
        if (HasDeleteButton == true)
        {
          DeleteButtonState = States.Normal;
        }
      }
      base.OnMouseEnter(e);
    }

    /// <summary>
    /// Restarts the hover timers only when the pointer has moved more than hoverTolerance from the
    /// last recorded spot, then sets the row and delete-button looks from the press flags and the
    /// pointer position.
    /// </summary>
    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
      if (IsBlank ||
          IsStatic ||
          State == States.Disabled)
      {
        base.OnMouseMove(e);
        return;
      }
      // re-set the timers on mouse movements within the rectangle;
      if (hoverTimer.Enabled)
      {
        if (Math.Abs(e.Location.X - lastMouseLocation.X) > hoverTolerance ||
            Math.Abs(e.Location.Y - lastMouseLocation.Y) > hoverTolerance)
        {
          hoverTimer.Stop();
          hoverTimer.Start();
          // The location is updated here, so the tooltip timer's check below would not see this
          // move: restart it too.
          if (tooltipHoverTimer.Enabled)
          {
            tooltipHoverTimer.Stop();
            tooltipHoverTimer.Start();
          }
          lastMouseLocation = e.Location;
        }
      }

      if (tooltipHoverTimer.Enabled)
      {
        if (Math.Abs(e.Location.X - lastMouseLocation.X) > hoverTolerance ||
            Math.Abs(e.Location.Y - lastMouseLocation.Y) > hoverTolerance)
        {
          tooltipHoverTimer.Stop();
          tooltipHoverTimer.Start();
          lastMouseLocation = e.Location;
        }
      }

      // While a button is held, moves outside the row still arrive here because WinForms captures
      // the mouse on press; those moves reset the row to its resting look and hide the delete
      // button.
      Rectangle rect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
      if (rect.Contains(e.X, e.Y) == true) // In Client coords
      {
        if (clicked == true)
        {
          State = Selected == true ? States.SelectedPushed : States.Pushed;
        }
        else
        {
          State = Selected == true ? States.SelectedHover : States.Hover;
        }

        if (HasDeleteButton == true)
        {
          if (inDeleteButton(e.X, e.Y) == true)
          {
            // A press on the button shows it pushed, a press that began elsewhere on the row shows
            // it plain so it does not look armed, and otherwise it shows hover.
            if (deleteButtonClicked == true)
            {
              DeleteButtonState = Selected == true ? States.SelectedPushed : States.Pushed;
            }
            else if (clicked == true)
            {
              DeleteButtonState = Selected == true ? States.Selected : States.Normal;
            }
            else
            {
              DeleteButtonState = Selected == true ? States.SelectedHover : States.Hover;
            }
          }
          else
          {
            DeleteButtonState = Selected == true ? States.Selected : States.Normal;
          }
        }
      }
      else
      {
        State = Selected == true ? States.Selected : States.Normal;
        if (HasDeleteButton == true)
        {
          DeleteButtonState = States.Invisible;
        }
      }

      base.OnMouseMove(e);
    }

    /// <summary>
    /// A press with any mouse button records where it started; OnMouseUp uses that flag to decide
    /// which event, if any, to raise.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
      if (IsBlank ||
          IsStatic ||
          State == States.Disabled)
      {
        base.OnMouseDown(e);
        return;
      }
      if (HasDeleteButton == true && inDeleteButton(e.X, e.Y) == true)
      {
        // The selected-pushed button look is used only on selectable rows; a non-selectable row
        // shows plain Pushed.
        if (Selectable == true)
        {
          DeleteButtonState = Selected == true ? States.SelectedPushed : States.Pushed;
        }
        else
        {
          DeleteButtonState = States.Pushed;
        }
        deleteButtonClicked = true;
      }
      else
      {
        // Likewise, the row shows SelectedPushed only when it is both selectable and selected.
        if (Selectable == true && Selected == true)
        {
          State = States.SelectedPushed;
        }
        else
        {
          State = States.Pushed;
        }
        clicked = true;
      }


      base.OnMouseDown(e);
    }

    /// <summary>
    /// The first click of a double-click has already passed through OnMouseUp, so RowClicked
    /// precedes RowDoubleClicked.
    /// </summary>
    protected override void OnDoubleClick(System.EventArgs e)
    {
      if (IsBlank ||
          IsStatic ||
          State == States.Disabled)
      {
        base.OnDoubleClick(e);
        return;
      }
      // trigger the GridDbl Click event and pass the row index.
      SelListEventArgs rse = new SelListEventArgs();
      rse.RowIndex = m_index;
      rse.UserReference = m_userReference;
      OnMouseDoubleClick(rse);

      base.OnDoubleClick(e);
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
      if (IsBlank ||
          IsStatic ||
          State == States.Disabled)
      {
        base.OnMouseUp(e);
        return;
      }
      // A right release raises RowRightClicked wherever it ends, without selecting the row.
      if (e.Button == MouseButtons.Right)
      {
        // trigger the GridClick event and pass the row index.
        SelListEventArgs rse = new SelListEventArgs();
        rse.RowIndex = m_index;
        rse.UserReference = m_userReference;
        OnMouseRightClick(rse);

        // The right press set the flags too; clear them so the next left release is judged alone.
        clicked = false;
        deleteButtonClicked = false;
        base.OnMouseUp(e);
        return;
      }

      if (ToolTipProvider != null)
      {
        ToolTipProvider.Show(null, this);
      }

      if (clicked == true)
      {
        // Bounds moved to the origin gives the client rectangle, so releasing after dragging off
        // the row cancels the click.
        Rectangle rect = this.Bounds;
        rect.Offset(-rect.X, -rect.Y); // to translate to client space
        if (rect.Contains(e.X, e.Y) == true) // in client space
        {
          if (Selectable == true)
          {
            // Selected is set before RowClicked is raised, so handlers already see this row as
            // selected; other rows are not touched here.
            Selected = true; // how to do if want diff select / click
          }
          State = Selected == true ? States.SelectedHover : States.Hover;

          // trigger the GridClick event and pass the row index.
          SelListEventArgs rse = new SelListEventArgs();
          rse.RowIndex = m_index;
          rse.UserReference = m_userReference;
          OnMouseClick(rse);
        }

      }
      else if (deleteButtonClicked == true && inDeleteButton(e.X, e.Y) == true)
      {
        // RowDeleted needs both the press and the release on the button, so pressing it and
        // releasing elsewhere does nothing.
        SelListEventArgs sle = new SelListEventArgs();
        sle.RowIndex = m_index;
        sle.UserReference = m_userReference;
        OnDeleted(sle);
      }

      // Both flags are cleared on each release that gets this far, so a press never carries over
      // into the next one.
      clicked = false;
      deleteButtonClicked = false;
      base.OnMouseUp(e);
    }

    protected override void OnMouseLeave(System.EventArgs e)
    {
      if (ToolTipProvider != null)
      {
        ToolTipProvider.Show(null, this);
      }

      hoverTimer.Stop();
      tooltipHoverTimer.Stop();

      if (IsBlank == false &&
          IsStatic == false &&
          State != States.Disabled)
      {
        State = (Selected == true) ? States.Selected : States.Normal;
        if (HasDeleteButton == true)
        {
          DeleteButtonState = States.Invisible;
        }
      }

      // A focused row keeps its hover look after the pointer leaves, overriding the reset above.
      // A disabled row keeps its look, so it stays disabled.
      if (HasFocus == true && State != States.Disabled) // if mouse left this row but focussed still
      {
        if (Selected == true)
        {
          State = States.SelectedHover;
          if (HasDeleteButton == true)
          {
            DeleteButtonState = States.Selected;
          }
        }
        else
        {
          State = States.Hover;
          if (HasDeleteButton == true)
          {
            DeleteButtonState = States.Normal;
          }
        }
      }
      else if (State != States.Disabled)
      {
        State = (Selected == true) ? States.Selected : States.Normal;
        if (HasDeleteButton == true)
        {
          DeleteButtonState = States.Invisible;
        }
      }

      // Raised directly rather than through a helper with a blank or static check, so blank and
      // static rows raise it too.
      if (RowMouseLeave != null)
      {
        SelListEventArgs rse = new SelListEventArgs();
        rse.RowIndex = m_index;
        rse.UserReference = m_userReference;
        RowMouseLeave(this, rse);
      }

      base.OnMouseLeave(e);
    }

    /// <summary>
    /// The timer stops itself, so RowMouseHover fires once per rest; moving past hoverTolerance or
    /// re-entering the row starts it again.
    /// </summary>
    protected void hoverTimer_Tick(Object sender, EventArgs e)
    {
      hoverTimer.Stop();
      SelListEventArgs rse = new SelListEventArgs();
      rse.RowIndex = m_index;
      rse.UserReference = m_userReference;
      OnMouseHover(rse);
    }

    /// <summary>
    /// This timer is not stopped here, so the check repeats every 800 ms while the pointer stays in
    /// the row; ShowToolTipAt skips text that matches the provider's current tooltip for this row.
    /// </summary>
    protected void tooltipHoverTimer_Tick(Object sender, EventArgs e)
    {
      if (IsBlank || IsStatic || State == States.Disabled)
      {
        return;
      }

      Point clientpt = PointToClient(Cursor.Position);
      ShowToolTipAt(clientpt);
    }

    /// <summary>
    /// Over the delete button it shows the delete tooltip, elsewhere the tooltip of the column
    /// under the pointer; nothing is shown outside the row or when there is no provider.
    /// </summary>
    private void ShowToolTipAt(Point clientpt)
    {
      Rectangle rect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
      if (rect.Contains(clientpt.X, clientpt.Y) == true &&
          ToolTipProvider != null)    // In Client coords and has TT Provider
      {
        if (HasDeleteButton == true &&
            inDeleteButton(clientpt.X, clientpt.Y) == true)
        {
          if (ToolTipProvider.GetToolTip(this) != DeleteButtonToolTip) // new one
          {
            clientpt.Y += 20; // to account for the pointer being there and hiding the text
            ToolTipProvider.Show(DeleteButtonToolTip, this, clientpt);
          }
        }
        else // now find which RowItem we are on.
        {
          int startX = 0;
          for (int i = 0; i < RowItems.Count; i++)
          {
            RowItem rowItem = RowItems[i];

            // assuming the width = left aligned, ignoring right align
            int w;
            if (rowItem.WidthProportion > 0)
            {
              w = (this.Width - FixedColumnsWidth) * rowItem.WidthProportion / 100;
            }
            else
            {
              w = rowItem.Width;
            }

            // Each column covers startX inclusive to startX + w exclusive: with widths 100 and 50,
            // x = 120 falls in the second column.
            if (clientpt.X >= startX && clientpt.X < startX + w)
            {
              // found the rowItem : hover on it
              if (rowItem.ToolTip != "" &&
                  ToolTipProvider.GetToolTip(this) != rowItem.ToolTip) // new one
              {
                clientpt.Y += 20; // to account for the pointer being there and hiding the text
                ToolTipProvider.Show(rowItem.ToolTip, this, clientpt);
              }
              // Stops at the first matching column, so at most one tooltip is shown per tick.
              break;
            }

            startX += w;
          }
        }
      }
    }

    /// <summary>
    /// Assumes the RowItem Collection itself is computed - sets tooltips for only the RowItems that may have overflowing text.
    /// Can only be called if RowItems property is set.
    /// </summary>
    private void SetRowItemToolTips()
    {
      int startX = 0;

      // Measuring text needs a Graphics, so one is created for each call and disposed at the end.
      Graphics g = this.CreateGraphics();

      for (int i = 0; i < RowItems.Count; i++)
      {
        RowItem rowItem = RowItems[i];

        // assuming the width = left aligned, ignoring right align
        int w;
        if (rowItem.WidthProportion > 0)
        {
          w = (this.Width - FixedColumnsWidth) * rowItem.WidthProportion / 100;
        }
        else
        {
          w = rowItem.Width;
        }

        // Only plain RowItems get text tooltips here; button and graphic items keep whatever
        // ToolTip they already had.
        if (typeof(RowItem) == rowItem.GetType())
        {
          string itemText = rowItem.Text;
          // Only text wider than its column gets its full text as a tooltip: 130 pixels of text in
          // a 100-pixel column gets one, while 80 pixels gets an empty tooltip, which
          // ShowToolTipAt skips.
          if (g.MeasureString(itemText, rowItem.Font).Width > w)
          {
            rowItem.ToolTip = itemText;
          }
          else
          {
            rowItem.ToolTip = "";
          }
        }
        startX += w;

      }

      g.Dispose();

    }

    /// <summary>
    /// Recomputes the delete-button position, item widths and overflow tooltips for the new width
    /// before the base raises SizeChanged.
    /// </summary>
    protected override void OnSizeChanged(System.EventArgs e)
    {
      if (HasDeleteButton == true)
      {
        // Places the button flush at the top-right corner with y = 0, not at the centred position
        // HasDeleteButton computes.
        m_deleteButtonLocation = new Point(this.Size.Width - m_delButtonImages[(int)States.Normal].Width, 0);
      }
      if (RowItems.Count == 1)
      {
        if (HasDeleteButton)
        {
          // A single item is stretched across the row less its offset, the button and 1 pixel:
          // width 300, offset 4 and a 16-pixel button give 279.
          RowItems[0].Width = this.Width - RowItems[0].Offset - m_delButtonImages[(int)States.Normal].Width - 1;
        }
        else
        {
          RowItems[0].Width = this.Width;
        }        
      }
      else
      {
        for (int i = 0; i < RowItems.Count; i++)
        {
          // recompute
          if (RowItems[i].WidthProportion != 0)
          {
            // Proportional items get a share of the full Width here, not of Width less
            // FixedColumnsWidth as in the layout loops: width 300 and proportion 25 give 75. Items
            // with proportion 0 keep their fixed Width.
            RowItems[i].Width = RowItems[i].WidthProportion * this.Width / 100;
          }
        }
      }
      SetRowItemToolTips();
      base.OnSizeChanged(e);
    }
    #endregion Mouse Event Notifiers

    #region Events and Event Triggers

    public event SelListEventHandler RowClicked;
    public event SelListEventHandler RowRightClicked;
    public event SelListEventHandler RowDoubleClicked;
    public event SelListEventHandler RowDeleted; // delete event
    public event SelListEventHandler RowMouseHover;
    public event SelListEventHandler RowMouseLeave;

    /// <summary>
    /// Click, right-click, double-click and hover events are suppressed for blank and static rows;
    /// OnDeleted has no such check.
    /// </summary>
    private void OnMouseClick(SelListEventArgs e)
    {
      if (IsBlank || IsStatic)
      {
        return;
      }
      if (RowClicked != null)
        RowClicked(this, e);
    }

    private void OnMouseRightClick(SelListEventArgs e)
    {
      if (IsBlank || IsStatic)
      {
        return;
      }
      if (RowRightClicked != null)
        RowRightClicked(this, e);
    }

    private void OnMouseDoubleClick(SelListEventArgs e)
    {
      if (IsBlank || IsStatic)
      {
        return;
      }
      if (RowDoubleClicked != null)
        RowDoubleClicked(this, e);
    }

    private void OnMouseHover(SelListEventArgs e)
    {
      if (IsBlank || IsStatic)
      {
        return;
      }
      if (RowMouseHover != null)
        RowMouseHover(this, e);
    }

    private void OnDeleted(SelListEventArgs e)
    {
      if (RowDeleted != null)
        RowDeleted(this, e);
    }

    #endregion Events and Event Triggers
  }
}
