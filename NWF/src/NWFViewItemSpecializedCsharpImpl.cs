/*
 * Wraps WinForms controls as view items for screen-template entries: image buttons, a button that
 * opens a calendar popup, a progress bar, a two-column fraction grid, a drawn line, a guidebook
 * help panel and two kinds of selectable row lists. Every item class here builds or inherits a
 * single control, hands it to a ControlContainer in addToContainer, and routes getRect and move
 * through that container until removeFromContainer clears it. Settings come from the
 * ScreenTemplateItem pointer, either in the constructor or in initializeControl, which the base
 * class is expected to run before the control is used. Native std.wstring text is turned into .NET
 * strings with StringConverter. NWFContextMenuStrip turns clicks on its id-tagged menu items into
 * a single MenuClick event that carries the item id and the strip's event prefix.
 */
using std;

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Runtime.ExceptionServices;

using CoreCsharpControls;

/// <summary>
/// Shows the template item as an image button that is kept out of the tab order. Its measured size
/// is the size of the button's normal image, not the bounds the container has given it.
/// </summary>
internal class NWFAddressWidgetItem : NWFViewItem
{
        /// <summary>
        /// Created in the constructor and never replaced, so every override can use it without a
        /// null check.
        /// </summary>
        GraphicButton control;

        public unsafe NWFAddressWidgetItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new GraphicButton();
                control.TabStop = false;
        }

        // OVERRIDES
        /// <summary>The button shows bitmap resource hbitmapU, and hbitmapDisabled while disabled.</summary>
        public override unsafe void initializeControl()
        {
                base.initializeControl();
                control.loadImages(imageFetcher, screenTemplateItem);
                // Each call adds another Click subscription, so initializeControl must run only
                // once per item, or one click would run handleClick several times.
                control.Click += new EventHandler(handleClick);
        }

        public override void addToContainer(ControlContainer container)
        {
                // The container is stored first because removeFromContainer, getRect and move all
                // go through this field. Those calls only work between addToContainer and
                // removeFromContainer.
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                // With the field cleared, a later getRect or move fails on the null reference
                // until addToContainer runs again.
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                // Bounds are read through the container, which is also where move places the
                // control, so the two stay consistent.
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

	public override int measureWidth()
        {
                // The width comes from the normal image, so a 24 by 24 image measures 24 wide
                // whatever the current layout is.
                return control.normalImage.Width;
        }

        public override int measureHeight(int desiredLines)
        {
                // The height is the normal image's height whatever desiredLines asks for, because
                // the button has one fixed size.
                return control.normalImage.Height;
        }

        public override unsafe void getTrueDimensions(tagRECT* dimensions)
        {
                // The rectangle sits at the origin with the image's size. For example, a 32 by 20
                // image gives left 0, top 0, right 32, bottom 20.
                dimensions->left = 0;
                dimensions->top = 0;
                dimensions->right = control.normalImage.Width;
                dimensions->bottom = control.normalImage.Height;
        }

        public override Control getControl()
        {
                return control;
        }
}

/// <summary>
/// Matches NWFAddressWidgetItem member for member: an image button out of the tab order, measured
/// by its normal image.
/// </summary>
internal class NWFNamesWidgetItem : NWFViewItem
{
        GraphicButton control;

        public unsafe NWFNamesWidgetItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new GraphicButton();
                control.TabStop = false;
        }

        // OVERRIDES
        /// <summary>The button shows bitmap resource hbitmapU, and hbitmapDisabled while disabled.</summary>
        public override unsafe void initializeControl()
        {
                base.initializeControl();
                control.loadImages(imageFetcher, screenTemplateItem);
                // The handler is subscribed here rather than in the constructor, so clicks reach
                // handleClick only once initializeControl has run, and repeated calls stack
                // duplicate handlers.
                control.Click += new EventHandler(handleClick);
        }

        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                // After this, getRect and move need a new addToContainer before they can be
                // called.
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

	public override int measureWidth()
        {
                return control.normalImage.Width;
        }

        public override int measureHeight(int desiredLines)
        {
                // The button has a single image height, so the line count requested has no effect.
                return control.normalImage.Height;
        }

        public override unsafe void getTrueDimensions(tagRECT* dimensions)
        {
                dimensions->left = 0;
                dimensions->top = 0;
                dimensions->right = control.normalImage.Width;
                // An origin-based rectangle of the normal image's size; the button's current
                // position plays no part.
                dimensions->bottom = control.normalImage.Height;
        }

        public override Control getControl()
        {
                return control;
        }
}

internal partial class NWFDateWidgetItem : NWFViewItem
{
        /// <summary>
        /// This button opens the date popup. Unlike the other widget buttons it keeps its default
        /// tab stop.
        /// </summary>
        GraphicButton control;
        /// <summary>
        /// Stays null until the first click; handleClick tests for null so the dropdown is built
        /// only once and then reused.
        /// </summary>
        ToolStripDropDown popup;

        public unsafe NWFDateWidgetItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new GraphicButton();
                popup = null;
        }

        // OVERRIDES
        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

	public override int measureWidth()
        {
                return control.normalImage.Width;
        }

        public override int measureHeight(int desiredLines)
        {
                return control.normalImage.Height;
        }

        public override unsafe void getTrueDimensions(tagRECT* dimensions)
        {
                dimensions->left = 0;
                dimensions->top = 0;
                dimensions->right = control.normalImage.Width;
                dimensions->bottom = control.normalImage.Height;
        }

        public override void handleClick(Object sender, EventArgs e)
        {
                // The dropdown and its calendar are built only on the first click. Later clicks
                // show the same instance again.
                if (popup == null)
                {
                        ToolStripControlHost host;
                        MonthCalendar calendar;
                        popup = new ToolStripDropDown();
                        // AutoClose makes the dropdown close by itself when the user clicks
                        // outside it, so no close code is needed here.
                        popup.AutoClose = true;
                        // Zero margin and padding on the dropdown and on the host let the dropdown
                        // wrap the calendar tightly.
                        popup.Margin = Padding.Empty;
                        popup.Padding = Padding.Empty;

                        calendar = new MonthCalendar();
                        // The initial selection is set only when the calendar is created. Later
                        // openings show whatever the calendar last held.
                        setCurrentDateSelection(calendar);
                        // DateSelected fires when the user explicitly picks a date, and
                        // handleDateSelection receives the chosen range.
                        calendar.DateSelected += new DateRangeEventHandler(handleDateSelection);

                        // ToolStripControlHost lets an ordinary Control such as MonthCalendar sit
                        // as an item inside a ToolStripDropDown.
                        host = new ToolStripControlHost(calendar);
                        host.Margin = Padding.Empty;
                        host.Padding = Padding.Empty;
                        popup.Items.Add(host);
                }

                // The offset is relative to the button, so the popup opens at its bottom-left
                // corner. For example, with a 20-pixel-tall button the popup's top is 20 pixels
                // below the button's top.
                popup.Show(control, 0, control.Height);
        }

	public override Control getControl()
        {
                return control;
        }
}

internal class MenuClickEventArgs : System.EventArgs
{
        /// <summary>
        /// This is the NWF menu id stored on the clicked ToolStripMenuItemWithId.
        /// </summary>
        public int menuId;
        public String eventPrefix; // The event prefix is what control generated the event.

        public MenuClickEventArgs(int menuId, String eventPrefix)
        {
                this.menuId = menuId;
                this.eventPrefix = eventPrefix;
        }

        /// <summary>
        /// This constructor leaves eventPrefix null, whereas NWFContextMenuStrip's parameterless
        /// constructor passes an empty string.
        /// </summary>
        public MenuClickEventArgs(int menuId)
        {
                this.menuId = menuId;
        }
}

internal class NWFContextMenuStrip : ContextMenuStrip
{
        // We have our own event called MenuClick. We raise This event after we 
        // recieve the click event from the appropriate menu item and relay NWF's
        // id back to the NWF app so the proper context menu is executed.
	public event MenuClickEventHandler MenuClick;

        /// <summary>
        /// Maps menu ids to their items. It is filled alongside Items by addMenuItem.
        /// </summary>
        Hashtable itemsById;
        /// <summary>
        /// Copied into every MenuClickEventArgs this strip raises, so handlers can tell which strip
        /// the click came from.
        /// </summary>
        String eventPrefix;

        public NWFContextMenuStrip(String eventPrefix)
        {
                itemsById = new Hashtable();
                // AutoClose lets the menu close by itself when the user clicks elsewhere or picks
                // an item.
                this.AutoClose = true;
                this.eventPrefix = eventPrefix;
        }

        public NWFContextMenuStrip()
        {
                itemsById = new Hashtable();
                this.AutoClose = true;
                // An empty prefix rather than null, so raised events always carry a non-null
                // string from this constructor.
                this.eventPrefix = "";
        }

        public void addMenuItem(String text, int id)
        {
                // Every item's Click is bound to menuItemClick, so all items funnel into the
                // single MenuClick event.
                ToolStripMenuItemWithId menuItem = new ToolStripMenuItemWithId(id, text,
                        new EventHandler(menuItemClick));
                menuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                Items.Add(menuItem);
                // Hashtable.Add throws ArgumentException on a duplicate key, so ids must be unique
                // within a strip. Items.Add runs first, so the new item is already in the menu
                // when that exception is thrown.
                itemsById.Add(id, menuItem);
        }

        // When our menu sends its click event, we catch it and raise our own.
        public void menuItemClick(Object sender, System.EventArgs e)
        {
                // The as-cast yields null for any other sender, and such clicks are ignored
                // instead of raising MenuClick.
                ToolStripMenuItemWithId menuItem = sender as ToolStripMenuItemWithId;
                if (menuItem != null)
                {
                        // The strip, not the menu item, is passed as the sender. The id and prefix
                        // travel in the arguments.
                        raise_MenuClick(this, new MenuClickEventArgs(menuItem.getId(), eventPrefix));
                }
        }

        protected void raise_MenuClick(Object sender, MenuClickEventArgs e)
        {
                // Copying the delegate to a local means a handler removed between the null check
                // and the call cannot leave a null to invoke.
                MenuClickEventHandler handler = MenuClick;
                if (handler != null)
                {
                        handler(sender, e);
                }
        }
}

internal class NWFProgressBarItem : NWFViewItem
{
        /// <summary>
        /// The bar's Maximum and Value hold all progress state; the get methods read them straight
        /// back.
        /// </summary>
        ProgressBar control;

        public unsafe NWFProgressBarItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new ProgressBar();
        }

        // OVERRIDES
        public override unsafe void initializeControl()
        {
                base.initializeControl();

                // The range comes from the template's progressMax when the control is initialised,
                // so progress positions set before this are checked against the bar's default
                // range.
                setProgressMax(this.screenTemplateItem->progressMax);
                // AutoSize is turned off so the bar keeps the size the container gives it through
                // move.
                control.AutoSize = false;
        }

        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

	public override void setProgressMax(int max)
        {
                // ProgressBar rejects a negative Maximum with ArgumentOutOfRangeException.
                control.Maximum = max;
        }

	public override int getProgressMax()
        {
                return control.Maximum;
        }

	public override void setProgressPosition(int position)
        {
                // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum.
                // For example, with a maximum of 100, a position of 150 throws, so the maximum
                // must be raised first.
                control.Value = position;
        }

	public override int getProgressPosition()
        {
                return control.Value;
        }

	public override Control getControl()
        {
                return control;
        }
}

internal partial class NWFFractionListItem : NWFViewItem
{
        /// <summary>
        /// A two-column grid of name and fraction text. Only the fraction column can be edited.
        /// </summary>
        DataGridView control;

        public unsafe NWFFractionListItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new DataGridView();
        }

        // OVERRIDES
        public override unsafe void initializeControl()
        {
                base.initializeControl();

                // Kept as a local pointer so the font and colour fields are read through one name.
                ScreenTemplateItem* sti = screenTemplateItem;

                control.AutoSize = false;
                control.RowHeadersVisible = false;
                // Fill mode shares the grid's width between the two columns, which suits user
                // column resizing being off.
                control.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                // With user-added rows off, RowCount holds only appended lines, so the indexes
                // returned by appendFractionListLine and countLines agree.
                control.AllowUserToAddRows = false;
                // EditOnEnter starts editing as soon as a cell gets focus, so a fraction can be
                // typed without a double click.
                control.EditMode = DataGridViewEditMode.EditOnEnter;
                control.AllowUserToResizeRows = false;
                control.AllowUserToResizeColumns = false;
                control.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                // The grid font is built from the template's font name, size and style through the
                // shared fontBuilder.
                control.Font = fontBuilder->createFont(
                        &sti->font, 
                        sti->fontSize, 
                        sti->fontStyle);

                // colorTextFG is read as a packed colour with red in the lowest byte,
                // green in the next and blue in the third, and the top byte ignored. For example
                // 0x00336699 gives red 0x99, green 0x66 and blue 0x33.
                uint relColor = (uint) sti->colorTextFG;

                int red = (byte) relColor;
                // The ushort cast keeps the low 16 bits and the shift drops the lowest byte. With
                // 0x00336699, 0x6699 shifted right by 8 gives 0x66.
                int green = (byte) ((ushort) relColor >> 8);
                int blue = (byte) (relColor >> 16);

                // The three-argument FromArgb sets alpha to 255, so the colour is fully opaque.
                Color color = System.Drawing.Color.FromArgb(red, green, blue);

                // The decoded colour paints the grid's background, which is the area not covered
                // by cells.
                control.BackgroundColor = color;

                // Setting ColumnCount to 2 creates two text columns. Read-only on the first leaves
                // only the Fraction cells editable.
                control.ColumnCount = 2;
                control.Columns[0].Name = "Name";
                control.Columns[1].Name = "Fraction";
                control.Columns[0].ReadOnly = true;

                // Create the event-handler delegate.
                control.CellValueChanged += new
                     DataGridViewCellEventHandler(textChanged);
        }

        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

        public override int measureHeight(int desiredLines)
        {
                // This returns the grid's current height. The line count asked for does not change
                // it.
                return control.Height;
        }

        public override int measureWidth()
        {
                return control.Width;
        }

        public override unsafe int appendFractionListLine(std.wstring *name, std.wstring *value, int reference)
        {
                // The values are in column order: the name goes to the read-only column and the
                // value to Fraction.
                String[] programNames = new String[2];
                programNames[0] = StringConverter.convert(name);
                programNames[1] = StringConverter.convert(value);
                // Rows.Add returns the new row's index. With no placeholder row this is the last
                // index, so the first line returns 0.
                return control.Rows.Add(programNames);
        }

        public override unsafe bool setFractionListLine(int whichLine, std.wstring *fraction)
        {
                // An out-of-range line returns false instead of letting the Rows indexer throw.
                if (whichLine >= 0 && whichLine < control.Rows.Count)
                {
                        // Only the Fraction cell is replaced; the name in column 0 stays as it
                        // was.
                        control.Rows[whichLine].Cells[1].Value = (StringConverter.convert(fraction));
                        return true;
                }
                else
                {
                        return false;
                }
        }

        public override void clearLines(int startLine, int endLine)
        {
        }

        public override int countLines()
        {
                // Because the new-row placeholder is off, this counts only lines added through
                // appendFractionListLine.
                return control.RowCount;
        }

        public override Control getControl()
        {
                return control;
        }
}

internal class NWFSimpleLineItem : NWFViewItem
{
        /// <summary>
        /// Draws a single line whose colour and thickness come from the template item.
        /// </summary>
        SimpleLine control;

        public unsafe NWFSimpleLineItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new SimpleLine();
        }

        public override unsafe void initializeControl()
        {
                base.initializeControl();

                ScreenTemplateItem* sti = this.screenTemplateItem;

                int relColor = sti->lineColor;
                // Subtracting 16777216 (2 to the 24th) from a value below it gives a negative int
                // whose top byte is 0xFF, so FromArgb reads full alpha. For example, 0x00112233
                // becomes 0xFF112233.
                Color color = System.Drawing.Color.FromArgb(relColor - 16777216);

                control.LineColor = color;
                // The thickness is taken from the template as is, in whatever units SimpleLine
                // uses for LineThickness.
                control.LineThickness = sti->lineThickness;

                // The line is kept out of the tab order so keyboard focus passes over it.
                control.TabStop = false;
        }

        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

	public override Control getControl()
        {
                return control;
        }
}

internal partial class NWFGuidebookItem : NWFViewItem
{
        /// <summary>
        /// This outer control is the one given to the container and moved with the item, so getRect
        /// and move act on it rather than on the inner panels.
        /// </summary>
        Control control;
        TableLayoutPanel tableFlowLayout;
        FlatTabControl tabControl;

        /// <summary>
        /// copy and canCopySelectedText go through this control, but only while someTopicIsOpen
        /// reports true.
        /// </summary>
        PaigeControl helpPaigeControl;

        int helpPaigeControlIndex;

        /// <summary>
        /// Null until the help layout exists; move and measureHeight check for null before using
        /// it.
        /// </summary>
        TableLayoutPanel helpLayoutPanel;

        unsafe TabContentSource* source;

        /// <summary>
        /// The list of help topics. When it holds exactly one topic, that topic counts as open and
        /// link clicks are ignored.
        /// </summary>
        ArrayList curHelpTopics;
        /// <summary>
        /// An empty string means no topic is open. handleLinkClick keeps this field in step with
        /// openHelpTopic and closeHelpTopic.
        /// </summary>
        String activeHelpTopic;

        TabPage legalHelpTabPage;  

        String openTopicSignifier;
        String closeTopicSignifier;


        // Add this control to its container control.
        public override void addToContainer(ControlContainer container)
        {
                this.container = container;

                // Only the outer control is registered with the container. The tab control and
                // panels live inside it.
                container.addControl(control); 
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
                // After moving, the help panel lays out its children again so they follow the new
                // size.
                if (helpLayoutPanel != null)
                {
                        helpLayoutPanel.PerformLayout();
                }
        }

        public override int measureHeight(int desiredLines)
        {
                // Before the help panel exists the item reports no height.
                if (helpLayoutPanel == null)
                {
                        return 0;
                }

                Size tabHeaderSize = tabControl.ItemSize;

                Padding tabHeaderPadding = helpLayoutPanel.Padding;
                Padding containerPadding = helpLayoutPanel.Padding;

                // The height adds the panel height, the tab control's top offset, the panel's
                // bottom and top padding, the tab header height and a fixed 50. For example, 400 +
                // 30 + 5 + 5 + 20 + 50 gives 510.
                int height = helpLayoutPanel.Height + tabControl.Top + 
                        containerPadding.Bottom + tabHeaderPadding.Top + tabHeaderSize.Height + 50;

                // The result is never smaller than the parent's current height. In the example
                // above, a parent 600 high gives 600. This needs control.Parent to be set.
                if (height < control.Parent.Height)
                {
                        height = control.Parent.Height;
                }

                return height;
        }

        public override void forceRedraw()
        {
                // Refresh invalidates the outer control and its children and redraws them at once,
                // rather than waiting for the next paint.
                getControl().Refresh();
        }

        public override bool canCopySelectedText()
        {
                // With no topic open there is no help text to copy from, so this answers false
                // without asking helpPaigeControl.
                if (someTopicIsOpen())
                {
                        return helpPaigeControl.canCopySelectedText();
                }
                else
                {
                        return false;
                }
        }

        public override void copy()
        {
                if (someTopicIsOpen())
                {
                        // The copy is done only while a topic is open; otherwise the call does
                        // nothing.
                        helpPaigeControl.copy();
                }
        }

	public override Control getControl()
        {
                return control;
        }


        public void handleLinkClick(object sender, LinkLabelLinkClickedEventArgs e) {
                // The topic name travels as the link's LinkData. Data that is not a string gives
                // null here.
                String link = e.Link.LinkData as String;

                // With a single topic, clicks change nothing, because that topic stays open by the
                // rule in someTopicIsOpen.
                if (curHelpTopics.Count > 1)
                {
                        // Clicking the link of the open topic closes it, so the link works as a
                        // toggle.
                        if (activeHelpTopic == link)
                        {
                                closeHelpTopic(activeHelpTopic);
                                activeHelpTopic = "";
                        } else
                        {
                                // Close the active topic, mark it as closed, and
                                // open the passed in topic.
                                closeHelpTopic(activeHelpTopic);
                                // The field is set before openHelpTopic runs, so it already names
                                // the new topic during that call.
                                activeHelpTopic = link;
                                openHelpTopic(link);
                        }
                }
        }

        // Ok, so if the activeHelpTopic is set, then someTopicIsOpen.
        // But also if the topics array only contains ONE topic, then that topic will
        // automatically be open, even though we don't set it in activeHelpTopics. That
        // special case is handled in this method.
        bool someTopicIsOpen()
        {
                if (activeHelpTopic != "" || (curHelpTopics != null && curHelpTopics.Count == 1))
                {
                        return true;
                }
                else
                {
                        return false;
                }
        }

        /// <summary>
        /// Shows pml in helpPaigeControl, replacing the help text currently displayed.
        /// </summary>
        unsafe void setPaigeContent(std.wstring* pml)
        {
                helpPaigeControl.setPaigeContent(pml, false);
        }

        /// <summary>
        /// In .NET Framework this attribute lets the method's exception handling take part in
        /// corrupted-state exceptions, such as access violations raised from native code, which the
        /// runtime otherwise keeps from managed handlers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// The return inside the try still runs the finally block, so base.Dispose(true) runs
			// once, even if releaseGuidebook throws, and the call with false below is skipped.
			try
			{
				releaseGuidebook();
				return;
			}
			finally
			{
				base.Dispose(true);
			}

		}

		// Reached only when disposing is false, so the guidebook is released only on explicit
		// disposal.
		base.Dispose(false);
	}
}

internal class NWFSelectListItem : NWFViewItem
{
        protected SelListBox control;

        public unsafe NWFSelectListItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                // Only single-selection lists are supported. A template asking for multiple
                // selection fails at construction.
                if (sti->multiple_selection != 0)
                {
                        throw new System.NotImplementedException();
                }

                SelListGraphics graphics = new SelListGraphics();

                // All twelve row and delete-button images are loaded before the list is created,
                // because SelListBox takes its graphics in its constructor.
                graphics.NormalBackground = imageFetcher.getImageFromPngResource(3000);
                graphics.HoverBackground = imageFetcher.getImageFromPngResource(3001);
                graphics.ClickedBackground = imageFetcher.getImageFromPngResource(3002);
                graphics.SelectedNormalBackground = imageFetcher.getImageFromPngResource(3003);
                graphics.SelectedHoverBackground = imageFetcher.getImageFromPngResource(3004);
                graphics.SelectedClickedBackground = imageFetcher.getImageFromPngResource(3005);
                graphics.DelButtonNormal = imageFetcher.getImageFromPngResource(3006);
                graphics.DelButtonHover = imageFetcher.getImageFromPngResource(3007);
                graphics.DelButtonClicked = imageFetcher.getImageFromPngResource(3008);
                graphics.DelButtonSelectedNormal = imageFetcher.getImageFromPngResource(3009);
                graphics.DelButtonSelectedHover = imageFetcher.getImageFromPngResource(3010);
                graphics.DelButtonSelectedClicked = imageFetcher.getImageFromPngResource(3011);

                control = new SelListBox(graphics);

                // There is one column whose text starts 20 pixels in. RowHeight 30 is also what
                // measureHeight multiplies by.
                control.ColumnCount = 1;
                control.ColumnOffsets[0] = 20;
                control.RowHeight = 30;
                control.SeparatorLineColor = Color.FromArgb(255, 211, 207, 195);
                control.SeparatorLineSize = 1;
                // Tool tips, including the delete button's, come from the owning view's provider.
                control.ToolTipProvider = view->getToolTipProvider();

                unsafe
                {
                        // The font and background come from program-wide choices rather than from
                        // this template item.
                        ProgramFontAndColorChoices* pfacc = Module1.getProgramFontAndColorChoices();

                        // The column font is the program's list font.
                        control.ColumnFonts[0] = fontBuilder->createFont( 
                                &pfacc->listFontName, 
                                pfacc->listFontSize, 
                                pfacc->listFontStyle);

                        control.ColumnColors[0] = Color.FromArgb(255, 86, 81, 74);


                        int relColor = pfacc->listBackgroundColor;
                        // The same 2 to the 24th subtraction as for the simple line gives full
                        // alpha. For example, 0x00F0F0F0 becomes 0xFFF0F0F0.
                        Color color = System.Drawing.Color.FromArgb(relColor - 16777216);

                        control.BackColor = color;
                }
        }

        // OVERRIDES
        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

        public override int measureHeight(int desiredLines)
        {
                if(desiredLines > 0)
                {
                        // For a positive request the height is rows times RowHeight plus 2. For
                        // example, 5 lines give 30 times 5 plus 2, which is 152.
                        return (control.RowHeight * desiredLines) + 2;
                }
                else
                {
                        // With zero or negative desiredLines, the list's current height is
                        // returned instead.
                        return control.Height;
                }
        }

        public override int measureWidth()
        {
                return control.Width;
        }

        public override unsafe int appendLine(std.wstring *theLine)
        {
                // A single-cell row with a delete button. The return value assumes the row lands
                // at the end of Items.
                RowItemArray items = new RowItemArray();
                RowItem item = new RowItem();
                item.Text = StringConverter.convert(theLine);
                items.Add(item);
                items.HasDeleteButton = true;
                control.Items.Add(items);
                return control.Items.Count - 1;
        }

        public override unsafe int appendColumnarLine(std.wstring *lineItems, int cntItems, int reference)
        {
                RowItemArray items = new RowItemArray();

                // lineItems + i steps one std.wstring per column, so lineItems must point to at
                // least cntItems strings. A count of 0 adds an empty row.
                for (int i = 0; i < cntItems; i++)
                {
                         RowItem item = new RowItem();
                         item.Text = StringConverter.convert(lineItems + i);
                         items.Add(item);
                }

                control.Items.Add(items);
                return control.Items.Count - 1;
        }

        public override int getSelectedIndex()
        {
                // Should only ever be one possible choice for a single selection
                // list.
                if(control.SelectedIndices.Count > 0)
                {
                        // SelectedIndices[0] is used because the constructor rules out multiple
                        // selection.
                        return control.SelectedIndices[0];
                }
                else
                {
                        return -1;
                }
        }

        public override int countLines()
        {
                return control.Items.Count;
        }

        public override unsafe void setLine(int whichLine, std.wstring *text)
        {
                if (whichLine >= 0 && whichLine < control.Items.Count)
                {
                        RowItemArray items = control.Items[whichLine];
                        // This is an exact type test, so a first cell of a type derived from
                        // RowItem is left unchanged.
                        if (items[0].GetType() == typeof(RowItem))
                        {
                                items[0].Text = StringConverter.convert(text);
                        }
                }
        }
        public override void selectLine(int whichLine, bool onlyOne)
        {
                if (onlyOne)
                {
                        // The selection is cleared before the range check, so an out-of-range line
                        // with onlyOne set still leaves nothing selected.
                        control.ClearSelected();
                }

                if (whichLine >= 0 && whichLine < control.Items.Count)
                {
                        control.SetSelected(whichLine, true);
                }
        }

        public override void clearLines(int startLine, int endLine)
        {
                // Start 0 with end -1 means the whole list; any other pair is an inclusive range.
                if (startLine == 0 && endLine == -1)
                {
                        control.Items.Clear();
                }
                else
                {
                        // Rows are removed from the end backwards, so indexes still to be removed
                        // do not shift. For example, 2 to 4 removes 4, then 3, then 2.
                        for(int i = endLine; i >= startLine; --i)
                                control.Items.RemoveAt(i);
                }
        }

        public override bool isLineSelected(int whichLine)
        {
                if (whichLine >= 0 && whichLine < control.Items.Count)
                {
                        return control.GetSelected(whichLine);
                }
                else
                {
                        return false;
                }
        }

        public override unsafe void setDeleteButtonToolTip(std.wstring *toolTip)
        {
                control.DeleteToolTip = StringConverter.convert(toolTip);
        }

        public override unsafe bool getSelectedCell(Cell* cell)
        {
                // The index is narrowed to short for Cell.line; -1 stays -1 after the cast.
                short selectedLine = (short) getSelectedIndex();

                // The line is written even when nothing is selected, so callers see -1 together
                // with a false result.
                cell->line = selectedLine;

                int isSelected;
                if (selectedLine == -1) 
                {
                        isSelected = 0;
                } 
                else 
                {
                        isSelected = 1;
                }
                
                return isSelected != 0; 
        }

        public override unsafe void setScreenField(std.wstring *field)
        {
                // FindString returns -1 when no row text matches, and in that case the selection
                // is left as it was.
                int index = control.FindString(StringConverter.convert(field));

                if (index != -1)
                {
                        // In single-selection mode, setting SelectedIndex replaces the selection;
                        // otherwise SetSelected adds to it.
                        if (System.Windows.Forms.SelectionMode.One == control.SelectionMode)
                        {
                                control.SelectedIndex = index;
                        }
                        else
                        {
                                control.SetSelected(index, true);
                        }
                }
        }

        public override Control getControl()
        {
                return control;
        }
}

internal partial class NWFAddListItem : NWFViewItem
{
        /// <summary>
        /// The list is declared here but not created in this class; NWFMyDocsListItem sets its
        /// graphics and sizes after the base constructor has run.
        /// </summary>
        protected SelListBox control;
        /// <summary>
        /// May be null, which is why shutdownControl tests it. handleMouseLeave starts it, so it
        /// must exist before the mouse can leave the list.
        /// </summary>
        Timer mouseLeaveTimer;

        public override void shutdownControl()
        {
                if (mouseLeaveTimer != null)
                {
                        mouseLeaveTimer.Dispose();
                }
                
                // Removing with new delegates works because delegate equality compares the target
                // and the method, so these undo subscriptions made with the same handlers.
                control.RowClicked -= new SelListEventHandler(handleRowClicked);
                control.RowRightClicked -= new SelListEventHandler(handleRowRightClicked);
                control.DeleteItem -= new SelListEventHandler(handleDeleteItemRequest);
                control.RowMouseHover -= new SelListEventHandler(handleRowMouseHover);
                control.HoverIndexChanged -= new SelListEventHandler(handleHoverIndexChanged);
                control.MouseLeave -= new System.EventHandler(handleMouseLeave);
                
                // The base shutdown runs last, after this item's handlers are detached, so no list
                // event can reach it during base cleanup.
                base.shutdownControl();
        }

        public override void addToContainer(ControlContainer container)
        {
                this.container = container;
                container.addControl(control);
        }

        public override void removeFromContainer()
        {
                container.removeControl(control);
                container = null;
        }

        public override unsafe void getRect(tagRECT* box)
        {
                container.getControlRect(control, box);
        }

        public override unsafe void move(tagRECT* box)
        {
                container.moveControl(control, box);
        }

        public override int measureHeight(int desiredLines)
        {
                // The list reports its own preferred height; desiredLines plays no part.
                return control.GetPreferredHeight();
        }

        public override int measureWidth()
        {
                return control.Width;
        }

        public virtual unsafe int appendLine(std.wstring *theLine, int reference)
        {
                RowItemArray items = new RowItemArray();
                RowItem item = new RowItem();
                item.Text = StringConverter.convert(theLine);
                items.Add(item);
                if(reference == -1)
                {
                        // The caller's reference stays with the row as UserReference, and -1 marks
                        // a line added without one.
                        items.UserReference = -1;
                }
                else
                {
                        items.UserReference = reference;
                }

                control.Items.Add(items);
                // The returned index assumes the row was added at the end, so the first line
                // returns 0.
                return control.Items.Count - 1;
        }

        public override unsafe int appendLine(std.wstring *theLine)
        {
                // Lines added without a reference get -1, the same marker the two-argument
                // overload stores.
                return appendLine(theLine, -1);
        }

        public override int getSelectedIndex()
        {
                // Should only ever be one possible choice for a single selection
                // list.
                if(control.SelectedIndices.Count > 0)
                {
                        // The first selected index is taken as the only one, which matches the
                        // comment above.
                        return control.SelectedIndices[0];
                }
                else
                {
                        return -1;
                }
        }

        public override int countLines()
        {
                return control.Items.Count;
        }

        public override unsafe void setLine(int whichLine, std.wstring *text)
        {
                if (whichLine >= 0 && whichLine < control.Items.Count)
                {
                        RowItemArray items = control.Items[whichLine];
                        if (items[0].GetType() == typeof(RowItem))
                        {
                                // Only the first cell's text changes. The row's UserReference and
                                // any other cells stay as they were.
                                items[0].Text = StringConverter.convert(text);
                        }
                }
        }

        public override void selectLine(int whichLine, bool onlyOne)
        {
                if (onlyOne)
                {
                        // Clearing comes before the range check, so an invalid line with onlyOne
                        // set leaves nothing selected.
                        control.ClearSelected();
                }

                if (whichLine >= 0 && whichLine < control.Items.Count)
                {
                        control.SetSelected(whichLine, true);
                }
        }

        public override void clearLines(int startLine, int endLine)
        {
                if (startLine == 0 && endLine == -1)
                {
                        control.Items.Clear();
                }
                else
                {
                        // The range is inclusive and removed from the end backwards. For example,
                        // 1 to 3 removes rows 3, 2 and then 1.
                        for(int i = endLine; i >= startLine; --i)
                                control.Items.RemoveAt(i);
                }
        }

        public override bool isLineSelected(int whichLine)
        {
                if (whichLine >= 0 && whichLine < control.Items.Count)
                {
                        return control.GetSelected(whichLine);
                }
                else
                {
                        return false;
                }
        }

        public override unsafe bool getSelectedCell(Cell* cell)
        {
                // A narrowing cast; indexes beyond the short range would wrap, while -1 is kept.
                short selectedLine = (short) getSelectedIndex();

                cell->line = selectedLine;

                int isSelected;
                if (selectedLine == -1) 
                {
                        isSelected = 0;
                } 
                else 
                {
                        isSelected = 1;
                }
                
                return isSelected != 0; 
        }

        public override unsafe void setScreenField(std.wstring *field)
        {
                // The match depends on SelListBox.FindString; when it returns -1 the field is
                // ignored.
                int index = control.FindString(StringConverter.convert(field));

                if (index != -1)
                {
                        if (System.Windows.Forms.SelectionMode.One == control.SelectionMode)
                        {
                                control.SelectedIndex = index;
                        }
                        else
                        {
                                control.SetSelected(index, true);
                        }
                }
        }

        public void setMinimumLines(int minimumLines)
        {
                // MinimumRowCount is passed straight to the list, which can affect
                // GetPreferredHeight and so measureHeight.
                control.MinimumRowCount = minimumLines;
        }

        public override unsafe void setDeleteButtonToolTip(std.wstring *toolTip)
        {
                control.DeleteToolTip = StringConverter.convert(toolTip);
        }

        public void handleMouseLeave(Object sender, EventArgs e)
        {
                // Leaving the list only starts mouseLeaveTimer; the reaction comes when the timer
                // ticks. A null timer here would throw.
                mouseLeaveTimer.Start();
        }

        public override Control getControl()
        {
                return control;
        }
}

internal class NWFMyDocsListItem : NWFAddListItem
{
        /// <summary>
        /// The base constructor runs first; this constructor then changes the list's appearance and
        /// keyboard behaviour.
        /// </summary>
        public unsafe NWFMyDocsListItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                SelListGraphics graphics = new SelListGraphics();

                graphics.NormalBackground = imageFetcher.getImageFromPngResource(3070);
                graphics.HoverBackground = imageFetcher.getImageFromPngResource(3071);
                graphics.ClickedBackground = imageFetcher.getImageFromPngResource(3072);

                graphics.DelButtonNormal = imageFetcher.getImageFromPngResource(3073);
                graphics.DelButtonHover = imageFetcher.getImageFromPngResource(3074);
                graphics.DelButtonClicked = imageFetcher.getImageFromPngResource(3075);

                // A selected row looks like an unselected one.
                graphics.SelectedNormalBackground = graphics.NormalBackground;
                graphics.SelectedHoverBackground = graphics.HoverBackground;
                graphics.SelectedClickedBackground = graphics.ClickedBackground;
                graphics.DelButtonSelectedNormal = graphics.DelButtonNormal;
                graphics.DelButtonSelectedHover = graphics.DelButtonHover;
                graphics.DelButtonSelectedClicked = graphics.DelButtonClicked;

                // This replaces the base graphics with the documents-list images.
                control.ControlGraphics = graphics;
                // Rows are 37 pixels high, and a minimum of zero rows lets the list shrink to its
                // content.
                control.RowHeight = 37;
                control.MinimumRowCount = 0;
                // Down or up arrow keys leave the list when the template's begin_nav or end_nav
                // flag is nonzero, and a zero flag keeps those keys in the list.
                control.DownArrowKeyTabsOut = sti->begin_nav != 0;
                control.UpArrowKeyTabsOut = sti->end_nav != 0;
        }
}
