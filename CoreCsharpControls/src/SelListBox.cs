/*
 * A WinForms list control that shows its entries as stacked SelListRow controls with thin
 * separator lines, inside a docked, scrollable panel. A caller first sets ColumnCount and fills
 * the column arrays, optionally sets Header, then calls InternalAddRow for each RowItemArray. Each
 * add fills in the row's per-column defaults, places the row at the running m_lastY, wires the
 * row's events, and tops up blank placeholder lines. Row clicks, hovers and deletes flow back
 * through private handlers, which update the single selection and re-raise the events as
 * list-level events. Keyboard focus and selection are kept as indexes into rows (-1 for none), and
 * the header must be set before any row is added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CoreCsharpControls
{
    /// <summary>
    /// Derives from ListControl, but it keeps its own rows list and its own selection and focus
    /// indexes, so at most one row is selected at a time.
    /// </summary>
    public class SelListBox : ListControl
    {
        /// <summary>
        /// Builds a SelListGraphics from the bundled resource images, one for each row and
        /// delete-button state, both plain and selected, and passes it to Initialize.
        /// </summary>
        public SelListBox()
        {
            SelListGraphics defaultGraphics = new SelListGraphics();
            defaultGraphics.NormalBackground = Properties.Resources.sel_list_normal_background;
            defaultGraphics.HoverBackground = Properties.Resources.sel_list_hover_background;
            defaultGraphics.ClickedBackground = Properties.Resources.sel_list_clicked_background;

            defaultGraphics.SelectedNormalBackground = Properties.Resources.sel_list_selected_normal_background;
            defaultGraphics.SelectedHoverBackground = Properties.Resources.sel_list_selected_hover_background;
            defaultGraphics.SelectedClickedBackground = Properties.Resources.sel_list_selected_clicked_background;

            defaultGraphics.DelButtonNormal = Properties.Resources.sel_list_del_normal;
            defaultGraphics.DelButtonHover = Properties.Resources.sel_list_del_hover;
            defaultGraphics.DelButtonClicked = Properties.Resources.sel_list_del_clicked;

            defaultGraphics.DelButtonSelectedNormal = Properties.Resources.sel_list_del_selected_normal;
            defaultGraphics.DelButtonSelectedHover = Properties.Resources.sel_list_del_selected_hover;
            defaultGraphics.DelButtonSelectedClicked = Properties.Resources.sel_list_del_selected_clicked;
            this.Initialize(defaultGraphics);
        }
        /// <summary>
        /// Uses caller-supplied graphics in place of the bundled resource images; every row created
        /// afterwards is handed this same object.
        /// </summary>
        public SelListBox(SelListGraphics listBoxGraphics)
        {
            this.Initialize(listBoxGraphics);
        }
        /// <summary>
        /// Shared setup for both constructors; it leaves an empty list with no header, no selection
        /// and no focus, and listPanel as the only child control.
        /// </summary>
        private void Initialize(SelListGraphics listBoxGraphics)
        {
            // Double buffering lets many child repaints during hover and focus changes draw
            // without visible flicker.
            this.DoubleBuffered = true;

            // This runs before rows is created, which is why the Selectable setter checks rows for
            // null before walking it.
            this.Selectable = true;
            m_controlGraphics = listBoxGraphics;
            items = new SelListObjectCollection(this);
            rows = new List<SelListRow>();
            separators = new List<SimpleLine>();
            blankSeparators = new List<System.Windows.Forms.Control>();
            header = null;
            HeaderBackColor = Color.White;
            HeaderLineColor= Color.Black;
            HasHeaderLine= false;
            listPanel = new Panel();
            listPanel.SuspendLayout();
            listPanel.Dock = DockStyle.Fill;
            listPanel.BackColor = System.Drawing.Color.Transparent;
            // m_hasVerticalScrollbar starts as true from its field initializer, so the panel
            // scrolls by default.
            listPanel.AutoScroll = m_hasVerticalScrollbar;
            listPanel.TabStop = false;
            listPanel.ResumeLayout();
            m_minRowCount = 0;
            // -1 means no preferred count, so GetPreferredHeight works from the real and minimum
            // row counts.
            m_preferredRowCount = -1;
            m_selectedIndex = -1;
            m_focusIndex = -1;
            SeparatorLineSize = 1;
            m_upArrowKeyTabsOut = false;
            m_downArrowKeyTabsOut = false;
            DeleteToolTip = "Remove from list";
            // The list itself takes tab focus while each row is created with TabStop false, so the
            // arrow, Space, Enter and Delete handling in OnKeyDown moves between rows.
            this.TabStop = true;
            this.Controls.Add(listPanel);
        }
        
        /// <summary>
        /// Clears the tooltip for every row before the base dispose so the shared ToolTip keeps no
        /// entries for these rows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (ToolTipProvider != null)
            {
                foreach (SelListRow row in rows)
                {
                    ToolTipProvider.SetToolTip(row, null);
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// RefreshItem does nothing, and SetItemsCore below ignores the list it is given; rows come
        /// only from InternalAddRow.
        /// </summary>
        protected override void RefreshItem(int index)
        {
        }
        protected override void SetItemsCore(System.Collections.IList items)
        {
        }
        /// <summary>
        /// Turns one RowItemArray into a positioned SelListRow and returns its index in rows.
        /// newRow must hold at least ColumnCount items, and the column arrays must be sized by
        /// ColumnCount. The passed items are changed in place: offsets, fonts and colours are
        /// overwritten only where the item asks for defaults, while alignment and width are always
        /// taken from the column settings.
        /// </summary>
        public int InternalAddRow(RowItemArray newRow)
        {
            int currentY = m_lastY;
            SelListRow row = new SelListRow(rows.Count, newRow.UserReference , m_controlGraphics);
            row.ToolTipProvider = ToolTipProvider;
            row.FixedColumnsWidth = 0;
            for (int i = 0; i < ColumnCount; i++)
            {
                // UseDefaultOffset and UseDefaultFont let a single item keep its own offset or
                // font while the rest of its column follows the list settings.
                if (newRow[i].UseDefaultOffset)
                    newRow[i].Offset = m_columnOffsets[i];
                newRow[i].Alignment = m_columnAlignments[i];
                if (newRow[i].UseDefaultFont)
                    newRow[i].Font = m_columnFonts[i];
                // An unset (empty) column colour gives default-coloured items black text; a set
                // colour is used instead. Either way a default-coloured item gets white text when
                // selected.
                if (m_columnColors[i].IsEmpty == true)
                {
                    if (newRow[i].UseDefaultColor)
                    {
                        newRow[i].NormalColor = Color.Black;
                        newRow[i].SelectedColor = Color.White;
                    }
                }
                else
                {
                    if (newRow[i].UseDefaultColor)
                    {
                        newRow[i].NormalColor = m_columnColors[i];
                        newRow[i].SelectedColor = Color.White;
                    }
                }
                // ColumnWidths uses the sign as a code: negative means proportional, zero means
                // stretch to the next column, positive means fixed pixels. For example, -2 gives
                // WidthProportion 2 and Width 0.
                if (m_columnWidths[i] < 0)
                {
                    // proportional column
                    newRow[i].Width = 0;
                    newRow[i].WidthProportion = -m_columnWidths[i];
                }
                else if (m_columnWidths[i] == 0)
                {
                    // to the end of the row
                    if (i == ColumnCount - 1)
                    {
                        // For example, with Width 300 and two left-aligned columns at offsets 0
                        // and 120, both with width 0, column 0 gets 120 - 0 = 120 and the last
                        // column gets 300 - 120 = 180. A right-aligned offset of 20 counts as x =
                        // 280.
                        newRow[i].Width = this.Width - CalculateAbsolutePosition(m_columnOffsets[i], m_columnAlignments[i]);
                    }
                    else
                    {
                        newRow[i].Width = CalculateAbsolutePosition(m_columnOffsets[i+1],m_columnAlignments[i+1] ) 
                            - CalculateAbsolutePosition(m_columnOffsets[i], m_columnAlignments[i]);
                    }
                    newRow[i].WidthProportion = 0;
                }
                else
                {
                    // fixed width column
                    newRow[i].Width = m_columnWidths[i];
                    newRow[i].WidthProportion = 0;
                    // Only fixed-width columns count toward FixedColumnsWidth; proportional and
                    // stretch columns add nothing to it.
                    row.FixedColumnsWidth += newRow[i].Width;
                }                
            }
            // Rows and separators are made narrower by the system scrollbar width when vertical
            // scrolling is on, so they don't sit under the scrollbar.
            int newWidth = this.Width;
            if (HasVerticalScroll)
                newWidth -= SystemInformation.VerticalScrollBarWidth;
            // Every row except the first gets a separator above it. The header is not in rows, so
            // the first data row has no line above it even when a header is present.
            if (rows.Count > 0)
            {
                // if isn't the first row in the list, add a line at the top
                SimpleLine line = new SimpleLine();
                line.LineColor = SeparatorLineColor;
                line.LineThickness = SeparatorLineSize;
                line.Location = new System.Drawing.Point(0, currentY);
                currentY += SeparatorLineSize;
                line.Size = new System.Drawing.Size(newWidth, SeparatorLineSize);
                line.TabStop = false;

                listPanel.Controls.Add(line);
                separators.Add(line);
            }
            row.RowItems = newRow;
            string textSuffix = "";
            // The suffix is added only when the first item's exact type is RowItem, so subclasses
            // of RowItem add nothing. It goes into row.Text, not into the drawn cells.
            if (typeof(RowItem) == newRow[0].GetType())
                textSuffix  = ":" + newRow[0].Text;
            // UserReference is unboxed as an int here. For example, the third row (rows.Count 2)
            // with reference -1 and first text "Apple" becomes "Row2:Apple"; with reference 7 it
            // becomes "Row7:Apple".
            if ((int)newRow.UserReference == -1)
                row.Text = "Row" + rows.Count + textSuffix;
            else
                row.Text = "Row" + newRow.UserReference + textSuffix;

            row.Location = new System.Drawing.Point(0, currentY);
            // With RowHeight 23, SeparatorLineSize 1 and no header, row 0 sits at y 0, its
            // following line at 23, row 1 at 24, and m_lastY ends at 47.
            currentY += RowHeight;
            row.Size = new System.Drawing.Size(newWidth, RowHeight);
            row.Selectable = Selectable;
            row.TabStop = false;
            row.HasDeleteButton = newRow.HasDeleteButton;
            // Every row event goes to this list's handlers, which turn it into a list-level event.
            // MouseMove feeds HoverIndexChanged.
            row.RowDeleted += new SelListEventHandler(this.HandleRowDelete);
            row.RowClicked += new SelListEventHandler(this.HandleRowClicked);
            row.RowRightClicked += new SelListEventHandler(this.HandleRowRightClicked);
            row.RowDoubleClicked += new SelListEventHandler(this.HandleRowDoubleClicked);
            row.RowMouseHover += new SelListEventHandler(this.HandleRowMouseHover);
            row.RowMouseLeave += new SelListEventHandler(this.HandleRowMouseLeave);
            row.MouseMove += new MouseEventHandler(this.HandleMouseMove);
            row.State = newRow.InitialState;
            row.DeleteButtonToolTip = this.DeleteToolTip; 
            listPanel.Controls.Add(row);
            rows.Add(row);
            m_lastY = currentY;
            // Adding a real row shrinks the number of blank placeholder lines that are needed, so
            // they are rebuilt after each add.
            AddMinimumRows();
            // If the list already has keyboard focus but no focused row (it was focused while
            // empty), the first row added takes focus.
            if (this.Focused == true && this.FocusIndex == -1)
            {
                this.FocusIndex = 0;
                rows[FocusIndex].HasFocus = true;
                rows[m_focusIndex].Invalidate();
            }
            // The new row is last in rows, so its index is rows.Count - 1, and that index is what
            // later events carry as RowIndex.
            return rows.Count - 1;
        }
        //return the absolut x coordinate
        int CalculateAbsolutePosition(int offset, RowItem.Alignments alignment)
        {
            // Left alignment counts the offset from the left edge; right alignment counts it back
            // from the control's current Width. Any other enum value throws.
            switch(alignment)
            {
                case RowItem.Alignments.leftAlign:
                    return offset;
                case RowItem.Alignments.rightAlign:
                    return this.Width - offset;
                default:
                        throw new ArgumentOutOfRangeException("alignment");
            }
        }
        /// <summary>
        /// Adds rows in array order and discards the returned indexes; row i of the batch gets
        /// index rows.Count + i, counted before the call.
        /// </summary>
        public void InternalAddRowRange(RowItemArray[] newRows)
        {
            for (int i = 0; i < newRows.Length; i++)
            {
                InternalAddRow(newRows[i]);
            }
        }
        /// <summary>
        /// Removes and disposes every row and line (rows leave the tooltip provider first), then
        /// puts back the header and blank separators so the list looks as it did before the first
        /// add.
        /// </summary>
        public void Clear()
        {
            // The child controls are copied out first because the Clear call below empties the
            // live collection that the dispose loop would otherwise be reading.
            System.Windows.Forms.Control[] old = new System.Windows.Forms.Control[this.listPanel.Controls.Count];
            this.listPanel.Controls.CopyTo(old, 0);
            this.listPanel.Controls.Clear();
            foreach (System.Windows.Forms.Control control in old)
            {
                // Only SelListRow children were given tooltips, so only they are cleared from the
                // provider before disposal.
                if (ToolTipProvider != null && control is SelListRow)
                    ToolTipProvider.SetToolTip(control, null);
                control.Dispose();
            }
            this.rows.Clear();
            this.separators.Clear();
            // The items collection is left unchanged, so FindString and SelectedItem keep using
            // what it holds.
            m_selectedIndex = -1;
            m_focusIndex = -1;
            m_lastY = 0;
            // The old header panel was disposed along with the other children, so a non-null
            // Header is rebuilt, which also moves m_lastY below it.
            if (this.Header != null)
            {
                AddHeaderControls();
            }
            AddMinimumRows();
        }
        public void ClearSelected()
        {
            SelectedIndex = -1;                            
        }
        /// <summary>
        /// Only one row can be selected. Any current selection is cleared first, so SetSelected(5,
        /// false) clears row 2 if row 2 was selected. No SelectedIndexChanged is raised, and an
        /// out-of-range index throws before anything changes.
        /// </summary>
        public void SetSelected(int index, bool value)
        {
            if (index < 0 || index >= this.rows.Count)
                throw new ArgumentOutOfRangeException();
            if (SelectedIndex != -1)
            {
                // now change the graphics back
                rows[SelectedIndex].Selected = false;
                SelectedIndex = -1;
            }
            if (value == true)
            {
                rows[index].Selected = true;
                SelectedIndex = index;
            }
        }
        /// <summary>
        /// Since selection is single, this is just a comparison with SelectedIndex; -1 matches when
        /// nothing is selected.
        /// </summary>
        public bool GetSelected(int index)
        {
            return SelectedIndex == index;
        }
        /// <summary>
        /// Also feeds the width arithmetic in InternalAddRow, AddMinimumRows and OnResize, which
        /// subtract the system scrollbar width only when this is true.
        /// </summary>
        public bool HasVerticalScroll
        {
            get { return m_hasVerticalScrollbar; }
            set {
                if (m_hasVerticalScrollbar != value)
                {
                    m_hasVerticalScrollbar = value;
                    this.listPanel.VerticalScroll.Enabled = value;
                    this.listPanel.AutoScroll = value;
                }
            }
        }
        public virtual SelectionMode SelectionMode { get; set; }
        /// <summary>
        /// Returns a new list each call, holding zero or one index, so changing it does not affect
        /// the selection.
        /// </summary>
        public List<int> SelectedIndices
        {
            get
            {
                List<int> indices = new List<int>();
                if (m_selectedIndex != -1)
                    indices.Add(m_selectedIndex);
                return indices;
            }
        }
        /// <summary>
        /// Reads and matches the first column of the items collection, not the drawn rows. The
        /// setter does nothing when no item matches, so it cannot clear a selection.
        /// </summary>
        public string SelectedItem
        {
            get
            {
                if (SelectedIndex == -1)
                    return null;
                return this.items[SelectedIndex][0].ToString();
            }
            set
            {
                int newIndex = FindString(value);
                if (newIndex != -1)
                    SetSelected(newIndex, true);
            }
        }
        /// <summary>
        /// Changing the count reallocates all five column arrays and copies the overlapping prefix.
        /// Arrays fetched earlier through ColumnOffsets and the others stop being the live ones, so
        /// set ColumnCount before filling them.
        /// </summary>
        public int ColumnCount
        {
            get { return m_columnCount; }
            set {
                if (m_columnCount != value)
                {
                    m_columnCount = value;
                    int[] tempOffsets = m_columnOffsets;
                    m_columnOffsets = new int[m_columnCount];
                    // For example, going from 3 to 2 columns copies the first 2 offsets; going
                    // from 1 to 3 copies 1 and leaves the new slots at 0 or default.
                    Array.Copy(tempOffsets, m_columnOffsets, tempOffsets.Length > m_columnOffsets.Length ? m_columnOffsets.Length : tempOffsets.Length);

                    RowItem.Alignments[] tempAlignments = m_columnAlignments;
                    m_columnAlignments = new RowItem.Alignments[m_columnCount];
                    Array.Copy(tempAlignments, m_columnAlignments, tempAlignments.Length > m_columnAlignments.Length ? m_columnAlignments.Length : tempAlignments.Length);

                    int[] tempWidths = m_columnWidths;
                    m_columnWidths = new int[m_columnCount];
                    Array.Copy(tempWidths, m_columnWidths, tempWidths.Length > m_columnWidths.Length ? m_columnWidths.Length : tempWidths.Length);

                    Font[] tempFonts = m_columnFonts;
                    m_columnFonts = new Font[m_columnCount];
                    Array.Copy(tempFonts, m_columnFonts, tempFonts.Length > m_columnFonts.Length ? m_columnFonts.Length : tempFonts.Length);

                    Color[] tempColors = m_columnColors;
                    m_columnColors = new Color[m_columnCount];
                    Array.Copy(tempColors, m_columnColors, tempColors.Length > m_columnColors.Length ? m_columnColors.Length : tempColors.Length);
                }
            }
        }
        /// <summary>
        /// These getters return the live arrays, so callers fill them in place (for example
        /// ColumnOffsets[1] = 120); the values are read only when rows are added or a header is
        /// built.
        /// </summary>
        public int[] ColumnOffsets
        {
            get { return m_columnOffsets; }
        }
        public RowItem.Alignments[] ColumnAlignments
        {
            get { return m_columnAlignments; }
        }
        public int[] ColumnWidths
        {
            get { return m_columnWidths; }
        }
        public Font[] ColumnFonts
        {
            get { return m_columnFonts; }
        }
        public Color[] ColumnColors
        {
            get { return m_columnColors; }
        }
        public SelListGraphics ControlGraphics
        {
            get { return m_controlGraphics; }
            set { m_controlGraphics = value; }
        }
        public SelListObjectCollection Items
        {
            get { return items; }
        }
        /// <summary>
        /// Pushed to every existing row as well as stored; InternalAddRow also copies it into each
        /// new row.
        /// </summary>
        public bool Selectable
        {
            get { return m_selectable; }
            set { if (m_selectable != value)
                {
                    m_selectable = value;
                    // Initialize sets Selectable before rows is created, so the list may still be
                    // null here.
                    if (rows != null)
                    {
                        foreach (SelListRow row in rows)
                        {
                            row.Selectable = value;
                        }
                    }
                }
            }
        }
        public bool SpaceActivatesRow
        {
            get { return m_spaceActivatesRow; }
            set { m_spaceActivatesRow = value; }
        }

        /// <summary>
        /// Updates the rows' Selected flags directly and raises no event. A value outside
        /// 0..rows.Count - 1 other than -1 throws from the list indexer before m_selectedIndex
        /// changes.
        /// </summary>
        public override int SelectedIndex
        {
            get { return m_selectedIndex; }
            set { 
                    if (value == -1)
                    {
                        // want to clear selection
                        if (m_selectedIndex != -1)
                        {
                            // turn off the old one
                            this.rows[m_selectedIndex].Selected = false;
                        }
                    }
                    else
                    {
                        if (m_selectedIndex != value)
                        {
                            if (m_selectedIndex != -1)
                            {
                                // turn off the old one
                                rows[m_selectedIndex].Selected = false;
                            }
                            rows[value].Selected = true;
                        }
                        else
                        {
                            // already the selected row, make sure it shows as selected
                            rows[value].Selected = true;
                        }
                    }
                    m_selectedIndex = value; 
            }
        }
        /// <summary>
        /// Storing the index does not repaint anything; SetFocusToRow is the path that also moves
        /// the row highlight.
        /// </summary>
        public int FocusIndex
        {
            get { return m_focusIndex; }
            set 
            {
                m_focusIndex = value; 
            }
        }
        public int RowHeight
        {
            get { return m_rowHeight; }
            set { m_rowHeight = value; }
        }
        public Color SeparatorLineColor
        {
            get { return m_seperatorLineColor; }
            set { m_seperatorLineColor = value; }
        }
        public int SeparatorLineSize
        {
            get { return m_separatorLineSize; }
            set { m_separatorLineSize = value; }
        }
        /// <summary>
        /// Blank separators are only ever drawn up to this count. The old ones are removed before
        /// the rebuild so that lowering the count leaves no stale lines.
        /// </summary>
        public int MinimumRowCount
        {
            get { return m_minRowCount; }
            set 
            {
                // can add or delete rows
                if (m_minRowCount != value)
                {
                    m_minRowCount = value;
                    foreach (System.Windows.Forms.Control tempCont in blankSeparators)
                    {
                        listPanel.Controls.Remove(tempCont);
                    }
                    blankSeparators.Clear();
                    this.AddMinimumRows();
                }
            }
        }
        /// <summary>
        /// Used only by GetPreferredHeight, where any value other than -1 replaces the computed row
        /// count.
        /// </summary>
        public int PreferredRowCount
        {
            get { return m_preferredRowCount; }
            set 
            {
                if (m_preferredRowCount != value)
                {
                    m_preferredRowCount = value;
                }
            }
        }
        /// <summary>
        /// Once set, a header is rebuilt on each Clear; the setter throws after the first row is
        /// added because rows already placed would not move down.
        /// </summary>
        public RowItemArray Header
        {
            get { return header; }
            //be aware you can only add a header before any rows are added
            set 
            {
                if (rows.Count > 0)
                    throw new ArgumentException("can only add a header before adding rows");
                header = value;
                this.AddHeaderControls();
                this.AddMinimumRows();
            }
        }
        /// <summary>
        /// Font height + 2 of the first header item, plus 2 more when a header line is shown; it is
        /// 0 for an empty header and is computed only in AddHeaderControls.
        /// </summary>
        public int HeaderHeight
        {
            get { return m_headerHeight; }
        }
        public Color HeaderBackColor
        {
            get { return m_headerBackColor; }
            set { m_headerBackColor = value; }
        }
        public bool HasHeaderLine
        {
            get { return m_hasHeaderLine; }
            set { m_hasHeaderLine = value; }
        }
        public Color HeaderLineColor
        {
            get { return m_headerLineColor; }
            set { m_headerLineColor = value; }
        }

        /// <summary>
        /// Each row takes the provider value it had at the time it was added, so set this before
        /// adding rows.
        /// </summary>
        public ToolTip ToolTipProvider{ get; set; }
        public string DeleteToolTip { get; set; }
        /// <summary>
        /// When true, pressing Up on the first row sends Shift+Tab so focus moves to the previous
        /// control; the Down counterpart sends Tab from the last row.
        /// </summary>
        public bool UpArrowKeyTabsOut
        {
            get { return m_upArrowKeyTabsOut; }
            set {  m_upArrowKeyTabsOut = value; }
        }
        public bool DownArrowKeyTabsOut
        {
            get { return m_downArrowKeyTabsOut; }
            set { m_downArrowKeyTabsOut = value; }
        }
        /// <summary>
        /// Draws only separator lines, not placeholder rows, for the empty slots between the real
        /// rows and MinimumRowCount. When the count is 0 this leaves existing blank lines alone.
        /// </summary>
        void AddMinimumRows()
        {
            if (this.MinimumRowCount > 0)
            {
                // now draw the blank rows at the end, if we have any to draw
                // remove the old ones with no requests
                foreach (System.Windows.Forms.Control tempCont in blankSeparators)
                {
                    listPanel.Controls.Remove(tempCont);
                }
                blankSeparators.Clear();
                // The fallback width of 100 applies only when the control has no width yet;
                // OnResize later stretches every child, blank lines included, to the real width.
                int newWidth = this.Width;
                // this is a hack becuase sometimes width==0 at start up
                if (newWidth == 0)
                    newWidth = 100;
                if (HasVerticalScroll == true)
                    newWidth -= SystemInformation.VerticalScrollBarWidth;
                int currentY = 0;
                if (Header != null)
                {
                    currentY += HeaderHeight;
                }
                // The start is estimated as header + rows × (RowHeight - 1) + (rows - 1) × 2. For
                // example, RowHeight 23 with 3 rows gives 3 × 22 + 2 × 2 = 70.
                if (rows.Count != 0)
                {
                    // if there are already actual rows, add for each row and each line
                    currentY += rows.Count * (RowHeight - 1) + ((rows.Count - 1) * 2);  // to account for lines
                }
                // Slot i gets a line above it unless it is slot 0, so 3 real rows with a minimum
                // of 5 add lines for slots 3 and 4, and an empty list with a minimum of 5 adds 4
                // lines.
                for (int i = rows.Count; i < MinimumRowCount; i++)
                {
                    if (i > 0)
                    {
                        // if isn't the first row in the list, add a line at the top
                        SimpleLine line = new SimpleLine();
                        line.Text = "Separator" + i;
                        line.LineColor = SeparatorLineColor;
                        line.LineThickness = SeparatorLineSize;
                        // Drawn one pixel below the running y, while the running y itself advances
                        // only by SeparatorLineSize.
                        line.Location = new System.Drawing.Point(0, currentY +1);// correct for upper lines
                        currentY += SeparatorLineSize;
                        line.Size = new System.Drawing.Size(newWidth, SeparatorLineSize);
                        line.TabStop = false;
                        listPanel.Controls.Add(line);
                        blankSeparators.Add(line);
                    }
                    currentY += RowHeight;
                }
            }
        }
        /// <summary>
        /// Builds a fresh header panel at the top of the list, in place of any earlier one, and
        /// resets m_lastY so the first row starts under it. It throws if the header has more items
        /// than ColumnCount, and it expects header to be non-null.
        /// </summary>
        public void AddHeaderControls()
        {
            if (this.m_headerPanel != null)
                this.m_headerPanel.Dispose();
            // The header has its own panel, added to listPanel, so it scrolls with the rows and
            // Clear disposes it along with the other children.
            this.m_headerPanel = new Panel();
            this.m_headerHeight = 0;
            if (this.header.Count > this.ColumnCount)
            {
                throw new ArgumentOutOfRangeException();
            }
            // An empty header draws no row and leaves the height at 0, so the panel has height
            // only if a header line is added.
            if (header.Count > 0)
            {
                SelListRow headerRow = new SelListRow(header.Count, null,null);
                // For example, a first header font of height 15 gives a header row of 17 pixels; a
                // header line below it makes HeaderHeight 19.
                m_headerHeight = header[0].Font.Height + 2;
                headerRow.RowItems = header;
                headerRow.Location = new System.Drawing.Point(0, 0);
                headerRow.Size = new System.Drawing.Size(this.Width, this.m_headerHeight);
                headerRow.Selectable = false;
                headerRow.IsStatic = true;
                headerRow.TabStop = false;
                headerRow.HasDeleteButton = false;
                headerRow.BackColor = this.HeaderBackColor;
                headerRow.FixedColumnsWidth = 0;
                // Only positive column widths count, which matches the fixed-column case in
                // InternalAddRow.
                for (int i = 0; i < ColumnCount; i++)
                {
                    if (this.ColumnWidths[i] > 0)
                        headerRow.FixedColumnsWidth += this.ColumnWidths[i];
                }
                m_headerPanel.Controls.Add(headerRow);
            }
            // The line sits just below the header row, and its control is kept so OnResize can
            // resize it.
            if (HasHeaderLine)
            {
                SimpleLine headerLine = new SimpleLine();
                headerLine.LineColor = this.HeaderLineColor;
                headerLine.LineThickness = 1;
                headerLine.Location = new System.Drawing.Point(0, m_headerHeight);
                headerLine.Size = new System.Drawing.Size(this.Width, 1);
                headerLine.TabStop = false;
                headerLine.Name = "HeaderLine";
                this.m_headerPanel.Controls.Add(headerLine);
                this.m_headerLineControl = headerLine;
                this.m_headerHeight += 2;
            }
            this.m_headerPanel.BackColor = this.HeaderBackColor;
            this.m_headerPanel.SetBounds(0, 0, this.Width, this.m_headerHeight);
            this.listPanel.Controls.Add(m_headerPanel);
            // Setting m_lastY here means the next InternalAddRow places its row directly under the
            // header.
            m_lastY = HeaderHeight;
        }
        /// <summary>
        /// Uses the same per-row estimate as AddMinimumRows. For example, MinimumRowCount 5 with 3
        /// rows and RowHeight 23 gives 5 × 22 + 4 × 2 = 118, plus HeaderHeight when there is a
        /// header.
        /// </summary>
        public int GetPreferredHeight()
        {
            // find the min number of rows to show
            int rowCount;
            if (MinimumRowCount > 0)
            {
                rowCount = MinimumRowCount > rows.Count ? MinimumRowCount : rows.Count;
            }
            else
            {
                // will always display all the rows
                rowCount = rows.Count;
            }
            // A preferred count overrides both the real and the minimum row counts, so the result
            // can be shorter than the content and scrolling takes over.
            if (m_preferredRowCount != -1)
                rowCount = m_preferredRowCount;
            int requiredHeight = rowCount * (RowHeight - 1);
            requiredHeight += (rowCount - 1) * 2;
            if (Header != null)
            {
                requiredHeight += HeaderHeight;
            }
            return requiredHeight;
        }
        /// <summary>
        /// Linear, case-sensitive search over the first column's ToString; the first match wins and
        /// -1 means not found.
        /// </summary>
        public int FindString(string s)
        {
            int retVal = -1;
            // kind of stupid, we build the rows from the items collection, but if something later 
            // changes the items collection we don't update the rows dynamically because
            // it isn't implemented in C# using ObservableCollection yet
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i][0].ToString() == s)
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// p must be in screen coordinates; each row's client area is converted to the screen
        /// before the test. Separators and blank space return -1.
        /// </summary>
        public int IndexFromPoint(Point p)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                Rectangle cRect = rows[i].ClientRectangle;
                if (rows[i].RectangleToScreen(cRect).Contains(p))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns false whenever there is no header line, even with a header shown. p is tested
        /// against the header panel's Bounds, which are relative to listPanel.
        /// </summary>
        public bool InHeader(Point p)
        {
            if (HasHeaderLine && this.m_headerPanel != null)
            {
                return this.m_headerPanel.Bounds.Contains(p);
            }
            return false;
        }
        /// <summary>
        /// Moves the keyboard highlight: the old row drops back to Selected or Normal with its
        /// delete button hidden, and the new row gets a hover state. Nothing happens when whichRow
        /// is already focused; an out-of-range index throws.
        /// </summary>
        public void SetFocusToRow(int whichRow)
        {
            if (whichRow != FocusIndex)
            {
                if (FocusIndex != -1)
                {
                    // remove focus from the old row
                    rows[FocusIndex].HasFocus = false;
                    if (rows[FocusIndex].Selected)
                        rows[FocusIndex].State = SelListRow.States.Selected;
                    else
                        rows[FocusIndex].State = SelListRow.States.Normal;
                    if (rows[FocusIndex].HasDeleteButton)
                        rows[FocusIndex].DeleteButtonState = SelListRow.States.Invisible;
                    rows[FocusIndex].Invalidate();
                }
                // add focus to the new row
                rows[whichRow].HasFocus = true;
                // A selected row shows SelectedHover; an unselected one shows Hover with a Normal
                // delete button, so the delete button is visible only on the focused row.
                if (rows[whichRow].Selected)
                {
                    rows[whichRow].State = SelListRow.States.SelectedHover;
                    if (rows[whichRow].HasDeleteButton)
                        rows[whichRow].DeleteButtonState = SelListRow.States.SelectedHover;
                }
                else
                {
                    rows[whichRow].State = SelListRow.States.Hover;
                    if (rows[whichRow].HasDeleteButton)
                        rows[whichRow].DeleteButtonState = SelListRow.States.Normal;
                }
                rows[whichRow].Invalidate();
                // by doing a scroll control into view we fix the wireframe rendering problem of a scroll bar onscreen
                listPanel.ScrollControlIntoView(rows[whichRow]);
                FocusIndex = whichRow;
            }
        }
        /// <summary>
        /// Updates only the visuals and m_selectedIndex; callers raise SelectedIndexChanged
        /// themselves.
        /// </summary>
        private void SetSelectionToRow(int whichRow)
        {
            if (this.m_selectedIndex != -1 && m_selectedIndex != whichRow)
            {
                // remove selection from the old row
                SelListRow oldRow = rows[m_selectedIndex];
                oldRow.Selected = false;
                oldRow.Invalidate();
            }
            if (m_selectedIndex != whichRow)
            {
                // add selection to the new row
                SelListRow newRow = rows[whichRow];
                newRow.Selected = true;
                newRow.Invalidate();
                m_selectedIndex = whichRow;
            }
        }
        /// <summary>
        /// With no focused row, focus goes to the first enabled row; if every row is disabled,
        /// nothing gets the highlight.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            bool hoverChanged = false;
            if (FocusIndex == -1 && rows.Count >= 1)
            {
                int i = 0;
                for (; i < rows.Count; i++)
                {
                    if (rows[i].Enabled)
                        break;
                }
                if (i < rows.Count)
                {
                    this.FocusIndex = i;
                    hoverChanged = true;
                }
            }
            if (FocusIndex != -1)
            {
                rows[FocusIndex].HasFocus = true;
                if (rows[FocusIndex].Selected)
                {
                    rows[FocusIndex].State = SelListRow.States.SelectedHover;
                    if (rows[FocusIndex].HasDeleteButton)
                        rows[FocusIndex].DeleteButtonState = SelListRow.States.Selected;
                }
                else
                {
                    rows[FocusIndex].State = SelListRow.States.Hover;
                    if (rows[FocusIndex].HasDeleteButton)
                        rows[FocusIndex].DeleteButtonState = SelListRow.States.Normal;
                }
                rows[FocusIndex].Invalidate();
                // RowMouseHover is raised only when a focused row was chosen just now, so getting
                // focus back onto an already focused row raises no event.
                if (hoverChanged)
                {
                    SelListEventArgs args = new SelListEventArgs();
                    args.RowIndex = FocusIndex;
                    args.UserReference = rows[FocusIndex].UserReference; 
                    this.OnRowMouseHover(args);
                }
            }
            base.OnGotFocus(e);
        }
        /// <summary>
        /// Mirrors SetFocusToRow's removal step: the row keeps its selection look but loses the
        /// hover state and its delete button.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            if (FocusIndex != -1)
            {
                rows[FocusIndex].HasFocus = false;
                if (rows[FocusIndex].Selected)
                {
                    rows[FocusIndex].State = SelListRow.States.Selected;
                }
                else
                {
                    rows[FocusIndex].State = SelListRow.States.Normal;
                }
                if (rows[FocusIndex].HasDeleteButton)
                    rows[FocusIndex].DeleteButtonState = SelListRow.States.Invisible;
                rows[FocusIndex].Invalidate();
            }           
            base.OnLostFocus(e);
        }
        /// <summary>
        /// Without this, WinForms would use these keys for dialog navigation (arrows move between
        /// controls, Enter triggers the default button) and OnKeyDown would never see them.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Space || keyData == Keys.Enter || keyData == Keys.Return ||
                keyData == Keys.Down || keyData == Keys.Up || keyData == Keys.Delete)
                return true;
            return base.IsInputKey(keyData);
        }
        /// <summary>
        /// Every key path acts on FocusIndex; when it is -1, Enter, Space, Up and Delete do nothing
        /// here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Reset on each key down; OnKeyPress reads it to swallow the character the same
            // keystroke produces, so Space or Enter does not also trigger the letter search.
            m_keyPressHandled = false;
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                // generate the mouse double click event for the selected row
                if (FocusIndex != -1)
                {
                    m_keyPressHandled = true;
                    SelListRow focusRow = rows[FocusIndex];
                    // Enter on a selected row raises RowDoubleClicked. On any other enabled row it
                    // raises RowClicked but does not select the row.
                    if (focusRow.State == SelListRow.States.Selected || focusRow.State == SelListRow.States.SelectedHover ||
                        focusRow.State == SelListRow.States.SelectedPushed)
                    {
                        SelListEventArgs args = new SelListEventArgs();
                        args.RowIndex = FocusIndex;
                        args.UserReference = focusRow.UserReference;
                        OnRowDoubleClicked(args);
                    }
                    else if (focusRow.State != SelListRow.States.Disabled)
                    {
                        // Only the Normal state is switched to Pushed; hover states are left as
                        // they are before the click is raised.
                        if (focusRow.State == SelListRow.States.Normal)
                        {
                            focusRow.State = SelListRow.States.Pushed;
                        }
                        else if (focusRow.State == SelListRow.States.Selected)
                        {
                            focusRow.State = SelListRow.States.SelectedPushed;
                        }
                        // Update paints the pushed look straight away, before the RowClicked
                        // handlers run.
                        focusRow.Update();
                        SelListEventArgs args = new SelListEventArgs();
                        args.RowIndex = FocusIndex;
                        args.UserReference = focusRow.UserReference;
                        OnRowClicked(args);
                    }
                    e.Handled = true;
                }
            
            }
            else if (e.KeyCode == Keys.Space)
            {
                // select the highlighted row
                if (Selectable == true && FocusIndex != -1 && m_selectedIndex != FocusIndex)
                {
                    // Space selects the focused row only when it is not already selected and is
                    // enabled. The previous row is forced back to Normal, and SelectedIndexChanged
                    // is raised.
                    SelListRow focusRow = rows[FocusIndex];
                    if (focusRow.State != SelListRow.States.Disabled)
                    {
                        m_keyPressHandled = true;
                        if (m_selectedIndex != -1)
                        {
                            SelListRow oldRow = rows[m_selectedIndex];
                            oldRow.Selected = false;
                            oldRow.State = SelListRow.States.Normal;
                        }
                        focusRow.Selected = true;
                        focusRow.State = SelListRow.States.Selected;
                        if (focusRow.HasDeleteButton)
                            focusRow.DeleteButtonState = SelListRow.States.Selected;
                        // update selected index
                        m_selectedIndex = FocusIndex;
                        EventArgs args = new EventArgs();
                        OnSelectedIndexChanged(args);
                        e.Handled = true;
                    }
                }
                // make the highlighted row to act like the mouse has been pressed and released
                if (SpaceActivatesRow == true && FocusIndex != -1)
                {
                    // Runs after the selection step, so with SpaceActivatesRow a single Space can
                    // both select the row and raise RowClicked, always with the SelectedPushed
                    // look.
                    m_keyPressHandled = true;
                    SelListRow focusRow= rows[FocusIndex];
                    if (focusRow.State != SelListRow.States.Disabled)
                    {
                        focusRow.State = SelListRow.States.SelectedPushed;
                        focusRow.Update();
                        SelListEventArgs args = new SelListEventArgs();
                        args.RowIndex = FocusIndex;
                        args.UserReference = focusRow.UserReference;
                        OnRowClicked(args);
                    }
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Moves up to the nearest enabled row, skipping disabled ones. If none is found
                // the key is left unhandled and focus stays put.
                if (FocusIndex != -1 && FocusIndex > 0)
                {
                    // scroll to next item above, highlight it, even if it is a blank row
                    int rowIndex = FocusIndex;
                    while (--rowIndex >= 0)
                    {
                        if (rows[rowIndex].Enabled)
                            break;
                    }
                    if (rowIndex >= 0)
                    {
                        SetFocusToRow(rowIndex);
                        e.Handled = true;
                        SelListEventArgs args = new SelListEventArgs();
                        args.RowIndex = FocusIndex;
                        args.UserReference = rows[FocusIndex].UserReference;
                        this.OnRowMouseHover(args);
                    }
                }
                else if (FocusIndex == 0 && UpArrowKeyTabsOut)
               {
                   // This branch is reached only when FocusIndex is 0 (or -1); Shift+Tab moves
                   // focus to the previous control in tab order.
                   e.Handled = true;
                   SendKeys.Send("+{TAB}");
               }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Mirrors the Up path. The loop ends with rowIndex == rows.Count when no enabled
                // row is below.
                if (FocusIndex != -1 && FocusIndex < rows.Count - 1)
                {
                    // scroll to next item, highlight it, even if it is a blank row
                    int rowIndex = FocusIndex;
                    // Disabled rows are skipped; rowIndex equal to rows.Count means no enabled row is
                    // below.
                    while (++rowIndex < rows.Count)
                    {
                        if (rows[rowIndex].Enabled)
                            break;
                    }
                    if (rowIndex != rows.Count)
                    {
                        SetFocusToRow(rowIndex);
                        e.Handled = true;
                        SelListEventArgs args = new SelListEventArgs();
                        args.RowIndex = FocusIndex;
                        args.UserReference = rows[FocusIndex].UserReference;
                        this.OnRowMouseHover(args);
                    }
                }
                else if (FocusIndex == rows.Count - 1 && DownArrowKeyTabsOut)
                {
                    // With an empty list FocusIndex -1 equals rows.Count - 1, so Down also tabs
                    // out of an empty list when this flag is set.
                    e.Handled = true;
                    SendKeys.Send("{TAB}");
                }
            }
            else if (e.KeyCode == Keys.Delete && FocusIndex != -1)
            {
                // Delete only raises DeleteItem; removing the row is left to the event handlers.
                SelListRow focusRow = rows[FocusIndex];
                if (focusRow.HasDeleteButton && focusRow.State != SelListRow.States.Disabled)
                {
                    e.Handled = true;
                    SelListEventArgs args = new SelListEventArgs();
                    args.RowIndex = FocusIndex;
                    args.UserReference = rows[FocusIndex].UserReference;
                    this.OnDeleteItem(args);
                }
            }
            // Called after the list's own handling, so KeyDown subscribers see e.Handled as set
            // above.
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Letter keys jump to the next row whose first item text starts with that letter, ignoring
        /// case, searching from just after the focused row and wrapping around.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (m_keyPressHandled)
            {
                e.Handled = true;
            }
            else
            {
                if (char.IsLetter(e.KeyChar) && rows.Count > 0)
                {
                    // For example, with 4 rows and focus on row 3 the search starts at 0; with
                    // focus -1 it also starts at 0. The do-while visits every row once and stops
                    // back at the start.
                    int startIndex = FocusIndex + 1;
                    if (startIndex >= rows.Count)
                        startIndex = 0;
                    int rowIndex = startIndex;
                    do
                    {
                        string rowText = rows[rowIndex].RowItems[0].Text;
                        if (!string.IsNullOrEmpty(rowText) && char.ToUpper(rowText[0]) == char.ToUpper(e.KeyChar))
                        {
                            SetFocusToRow(rowIndex);
                            e.Handled = true;
                            break;
                        }
                        rowIndex++;
                        if (rowIndex >= rows.Count)
                            rowIndex = 0;
                    } while (rowIndex != startIndex);
                }
            }
            base.OnKeyPress(e);
        }
        /// <summary>
        /// Returned in the parent's coordinates, starting below the header. With a minimum row
        /// count the height covers only the real rows (0 when empty), using the same estimate as
        /// AddMinimumRows; otherwise it is the full control height.
        /// </summary>
        public Rectangle ActiveBounds()
        {
            int top = this.Bounds.Top;
            if (Header != null)
            {
                top += HeaderHeight;
            }
            int height = 0;
            if (MinimumRowCount > 0)
            {
                if (rows.Count != 0)
                {
                    height = rows.Count * (RowHeight - 1) + ((rows.Count - 1) * 2);  // to account for lines
                }
            }
            else
            {
                height = this.Bounds.Height;
            }
            return new Rectangle(this.Bounds.X, top, this.Bounds.Width,height);
        }
        /// <summary>
        /// Runs the OnResize width pass on demand, for example after rows were added while the
        /// width stayed the same.
        /// </summary>
        public void ForceResizeEvent()
        {
            EventArgs args = new EventArgs();
            this.OnResize(args);
        }
        /// <summary>
        /// Stretches every child of listPanel (rows, separators, blank lines, the header panel) and
        /// the header's own children to one shared width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int newWidth = this.Width;
            int visibleHeight = this.listPanel.Height;
            Size preferredSize = this.listPanel.PreferredSize;
            // The panel's preferred height is compared with its visible height to see whether a
            // scrollbar is showing. For example, width 300 gives 300 minus the scrollbar width
            // while scrolling is on and content overflows, and 299 when it fits.
            if (preferredSize.Height > visibleHeight)
            {
                // scroll bar visible
                if (HasVerticalScroll)
                    newWidth -= SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                // no scroll bar visible
                newWidth -= 1;
            }
            this.listPanel.Width = newWidth;
            // Children are resized in place here, not rebuilt, so row and separator positions stay
            // as they were laid out.
            foreach (System.Windows.Forms.Control tempControl in listPanel.Controls)
            {
                tempControl.Width = newWidth;
            }
            if (m_headerPanel != null)
            {
                this.m_headerPanel.Width = newWidth;
                foreach (System.Windows.Forms.Control tempControl in m_headerPanel.Controls)
                    tempControl.Width = newWidth;
            }
            if (m_headerLineControl != null)
            {
                this.m_headerLineControl.Width = newWidth;
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// The SelectedIndexChanged event declared in this class hides ListControl's event of the
        /// same name. The base call raises ListControl's own event for code holding the control as
        /// a ListControl.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (this.SelectedIndexChanged != null)
                this.SelectedIndexChanged(this, e);
            base.OnSelectedIndexChanged(e);
        }
        protected void OnRowMouseHover(SelListEventArgs e)
        {
            if (RowMouseHover != null)
                RowMouseHover(this, e);
        }
        /// <summary>
        /// A row's leave event does not always mean the cursor has left the list, so MouseLeave is
        /// raised only when the cursor is outside the control or over none of its rows and
        /// separators.
        /// </summary>
        protected void OnRowMouseLeave(SelListEventArgs e)
        {
            // check if I really left the whole listbox, if I did then
            // then call on mouse leave on this
            bool goneOff = false;
            Point cursorPoint = this.PointToClient(Cursor.Position);
            Rectangle rectClient = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
            if (!rectClient.Contains(cursorPoint))
            {
                // this row and the entire list
                goneOff = true;
            }
            else
            {
                // still in the list, but is is still inside a row, gets here because e
                // event was keyboard event
                goneOff = true;
                // Each row is tested in its own client coordinates, converted from the screen
                // cursor position.
                foreach (SelListRow row in rows)
                {
                    cursorPoint = row.PointToClient(Cursor.Position);
                    rectClient = new Rectangle(0, 0, row.Size.Width, row.Size.Height);
                    if (rectClient.Contains(cursorPoint))
                    {
                        goneOff = false;
                        break;
                    }
                }
                if (goneOff)
                {
                    // Only separators between real rows are checked; blank placeholder lines are
                    // not in this list.
                    foreach (SimpleLine sep in separators)
                    {
                        cursorPoint = sep.PointToClient(Cursor.Position);
                        rectClient = new Rectangle(0, 0, sep.Size.Width, sep.Size.Height);
                        if (rectClient.Contains(cursorPoint))
                        {
                            goneOff = false;
                            break;
                        }
                    }
                }
            }
            if (goneOff)
            {
                // MouseLeave is raised with the row's SelListEventArgs as its EventArgs.
                this.OnMouseLeave(e);
            }
        }
        /// <summary>
        /// Raises HoverIndexChanged for every mouse move over a row, even when the index is the
        /// same as before.
        /// </summary>
        protected void OnHoverIndexChanged(SelListEventArgs e)
        {
            if (this.HoverIndexChanged != null)
                this.HoverIndexChanged(this, e);
            base.OnSelectedIndexChanged(e);
        }
        protected void OnRowClicked(SelListEventArgs se)
        {
            if (RowClicked != null)
                RowClicked(this, se);
        }
        protected void OnRowRightClicked(SelListEventArgs se)
        {
            if (RowRightClicked != null)
                RowRightClicked(this, se);
        }
        protected void OnRowDoubleClicked(SelListEventArgs se)
        {
            if (RowDoubleClicked != null)
                RowDoubleClicked(this, se);
        }
        protected void OnDeleteItem(SelListEventArgs se)
        {
            if (DeleteItem != null)
                DeleteItem(this, se);
        }
        /// <summary>
        /// sender is the row that saw the move. Its local point is converted to the screen so
        /// IndexFromPoint can test it against all rows; over a separator this reports -1 with
        /// UserReference -1.
        /// </summary>
        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            // tell the parent list box so the focus can fixed there
            Control ctrl = (Control)sender;
            int rowIndex = this.IndexFromPoint(ctrl.PointToScreen(e.Location));
            if (rowIndex == -1)
            {
                SelListEventArgs se = new SelListEventArgs();
                se.RowIndex = -1;
                se.UserReference = -1;
                OnHoverIndexChanged(se);
            }
            else
            {
                SelListEventArgs se = new SelListEventArgs();
                se.RowIndex = rowIndex;
                se.UserReference = rows[rowIndex].UserReference;
                OnHoverIndexChanged(se);
            }

        }
        /// <summary>
        /// The row's own delete button ends up at the same DeleteItem event as the Delete key.
        /// </summary>
        private void HandleRowDelete(object sender, SelListEventArgs e)
        {
            // indicate on deleting the item to a parent control 
            OnDeleteItem(e);
        }
        /// <summary>
        /// SelectedIndexChanged is raised before RowClicked, so click handlers already see the new
        /// SelectedIndex.
        /// </summary>
        private void HandleRowClicked(object sender, SelListEventArgs e)
        {
            if (this.Selectable == true)
            {
                SetSelectionToRow(e.RowIndex);
                // notify that a new row is selected, but I don't know if it is new!!
                EventArgs args = new EventArgs();
                OnSelectedIndexChanged(args);
            }
            OnRowClicked(e);
        }
        private void HandleRowRightClicked(object sender, SelListEventArgs e)
        {
            OnRowRightClicked(e);
        }
        private void HandleRowDoubleClicked(object sender, SelListEventArgs e)
        {
            OnRowDoubleClicked(e);
        }
        private void HandleRowMouseHover(object sender, SelListEventArgs se)
        {
            OnRowMouseHover(se);
        }
        private void HandleRowMouseLeave(object sender, SelListEventArgs se)
        {
            OnRowMouseLeave(se);
        }

        /// <summary>
        /// These are raised from the handlers above and from keyboard handling; each carries a row
        /// index into rows along with that row's UserReference.
        /// </summary>
        public event EventHandler SelectedIndexChanged;
        public event SelListEventHandler RowMouseHover;
        public event SelListEventHandler HoverIndexChanged;
        public event SelListEventHandler RowClicked;
        public event SelListEventHandler RowRightClicked;
        public event SelListEventHandler RowDoubleClicked;
        public event SelListEventHandler DeleteItem;
        /// <summary>
        /// Set in OnKeyDown and read in OnKeyPress for the same keystroke.
        /// </summary>
        bool m_keyPressHandled;
        SelListGraphics m_controlGraphics;                      
        Color m_seperatorLineColor;
        int m_separatorLineSize;
        RowItemArray header;
        Color m_headerBackColor;
        bool m_hasHeaderLine;
        Color m_headerLineColor;
        SimpleLine m_headerLineControl;// needed to set its width onresize
        int m_headerHeight;
        Panel m_headerPanel;
        Panel listPanel;
        SelListObjectCollection items;
        /// <summary>
        /// Index in this list is a row's position, the RowIndex carried by events, and the value
        /// held by m_selectedIndex and m_focusIndex.
        /// </summary>
        List<SelListRow> rows;
        /// <summary>
        /// Lines between real rows only; OnRowMouseLeave tests them, and Clear empties them.
        /// </summary>
        List<SimpleLine> separators;
        /// <summary>
        /// Placeholder lines from AddMinimumRows, kept apart so they can be removed on each rebuild
        /// without touching the real separators.
        /// </summary>
        List<System.Windows.Forms.Control> blankSeparators;
        /// <summary>
        /// Clear sets it to 0, AddHeaderControls moves it below the header, and InternalAddRow
        /// advances it past each line and row.
        /// </summary>
        int m_lastY;                     // to do with listbox location of the row laying down of controls
        bool m_hasVerticalScrollbar = true;
        /// <summary>
        /// Default height used both for placing rows and in the height estimates, where each row
        /// counts as RowHeight - 1.
        /// </summary>
        int m_rowHeight = 23;                                   
        int m_columnCount = 1;
        /// <summary>
        /// Each column array starts at length 1 to match the default m_columnCount of 1, so a
        /// single-column list works without setting ColumnCount.
        /// </summary>
        int[] m_columnOffsets = new int[1];
        RowItem.Alignments[] m_columnAlignments = new RowItem.Alignments[1];
        /// <summary>
        /// Width codes per column: negative is a proportion, zero stretches to the next column's
        /// start, positive is fixed pixels.
        /// </summary>
        int[] m_columnWidths = new int[1];
        Font[] m_columnFonts = new Font[1];
        Color[] m_columnColors = new Color[1];
        bool m_selectable;
        /// <summary>
        /// -1 means no selection; otherwise it is an index into rows.
        /// </summary>
        int m_selectedIndex; 
        int m_focusIndex; 
        bool m_spaceActivatesRow;
        int m_minRowCount;
        int m_preferredRowCount; 
        bool m_upArrowKeyTabsOut;
        bool m_downArrowKeyTabsOut;

    }

}
