/*
 * Base screen item that ties a ScreenTemplateItem in shared memory to a Windows Forms control. The
 * constructor copies the template's name, rectangle and link, and allocates a FontBuilder block
 * and an ImageFetcher; Dispose releases both. initializeControl applies the template's hidden,
 * disabled, tooltip and double-click settings to whatever getControl returns, so subclasses
 * override getControl to expose their own control. Positioning uses a stored box unless a subclass
 * forwards it to its container. Most list, scroll, progress and editing operations are virtual
 * defaults that do nothing or return zero, false or -1.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

/// <summary>
/// Base class of all items that can be placed on a screen.
/// </summary>
internal partial class NWFViewItem : IDisposable
{
    //
    // Instance variables:
    //

    protected unsafe NWFView* view;
    /// <summary>
    /// The container is null until addToContainer sets it, and null again after
    /// removeFromContainer.
    /// </summary>
    protected ControlContainer container;
    protected unsafe ScreenTemplateItem* screenTemplateItem;
    /// <summary>
    /// Starts as a copy of the template rectangle and is kept only by the base getRect, move and
    /// measure methods.
    /// </summary>
    protected NWFViewRect box;
    /// <summary>
    /// Unmanaged memory from AllocHGlobal that is freed only when Dispose(true) reaches
    /// releaseResources.
    /// </summary>
    protected unsafe FontBuilder* fontBuilder;
    protected ImageFetcher imageFetcher;
    protected bool itemChangesMade;
    private int itemID;
    private String itemName;
    private String urlLink;

    public unsafe NWFViewItem(NWFView* view, ScreenTemplateItem* sti)
    {
        this.screenTemplateItem = sti;
        this.view = view;
        // With a null template, the name, link and box keep their default values.
        if (sti != null)
        {
            setItemName(&sti->name);
            box.left = sti->rect.left;
            box.right = sti->rect.right;
            box.top = sti->rect.top;
            box.bottom = sti->rect.bottom;
            urlLink = StringConverter.convert(&sti->urlLink);
        }
        fontBuilder = (FontBuilder*)Marshal.AllocHGlobal(sizeof(FontBuilder));
        imageFetcher = new ImageFetcher();
        itemChangesMade = false;
    }

    private unsafe void releaseResources()
    {
        Marshal.FreeHGlobal((IntPtr)fontBuilder);
        // The image fetcher is disposed only if it implements IDisposable.
        IDisposable disposable = imageFetcher as IDisposable;
        if (disposable != null)
        {
            disposable.Dispose();
        }
    }

    //
    // Defined methods:
    //

    public virtual Control getControl()
    {
        // The default hands back a fresh Control on every call, so base methods such as
        // initializeControl and shutdownControl act on a throwaway control unless a subclass
        // overrides this.
        return new Control();
    }

    public virtual unsafe void initializeControl()
    {
        ScreenTemplateItem* sti = screenTemplateItem;
        Control control = getControl();
        // This is a static switch, so it turns off the cross-thread check for every control in the
        // process, not just this one.
        Control.CheckForIllegalCrossThreadCalls = false;
        if ((sti->flags & (Int32)ScreenItemFlag.screenItemHidden) != 0)
        {
            control.Visible = false;
        }
        if ((sti->flags & (Int32)ScreenItemFlag.screenItemDisabled) != 0)
        {
            control.Enabled = false;
        }
        // A tooltip in the template wins. Without one, the item's name becomes the tooltip only
        // when showItemNameTooltips is on.
        if (sti->toolTip._Mysize != 0)
        {
            NWFMapFromCDefinitions.getMainForm(view).setTooltipText(control, StringConverter.convert(&sti->toolTip));
        }
        else if (NWFMapFromCDefinitions.showItemNameTooltips)
        {
            NWFMapFromCDefinitions.getMainForm(view).setTooltipText(control, StringConverter.convert(&sti->name));
        }
        control.Enter += new EventHandler(handleEnter);
        // The comparison is on exact types, so edit items skip the Enter-key handler, but classes
        // derived from them do not.
        if (GetType() != typeof(NWFEditItem) && GetType() != typeof(NWFEditWithSpellcheckItem))
        {
            control.KeyPress += new KeyPressEventHandler(checkDefaultButtonHit);
        }
        if ((sti->flags & (Int32)ScreenItemFlag.screenItemDoubleClick) != 0)
        {
            control.DoubleClick += new EventHandler(handleDoubleClick);
        }
    }

    public virtual unsafe void shutdownControl()
    {
        Control control = getControl();
        if (control != null)
        {
            // Setting the tooltip to null removes it from the shared ToolTip before the control is
            // disposed.
            NWFMapFromCDefinitions.getMainForm(view).setTooltipText(control, null);
            control.Dispose();
        }
    }

    public virtual void addToContainer(ControlContainer container)
    {
        this.container = container;
    }

    public virtual void removeFromContainer()
    {
        this.container = null;
    }

    public unsafe NWFView* getView()
    {
        return view;
    }

    public int getItemID()
    {
        return itemID;
    }

    public void setItemID(int id)
    {
        itemID = id;
    }

    public unsafe int getType()
    {
        // An item without a template reports a type of -1.
        if (screenTemplateItem == null)
        {
            return -1;
        }
        return screenTemplateItem->type;
    }

    public unsafe ScreenTemplateItem* getScreenTemplateItem()
    {
        return screenTemplateItem;
    }

    public int getNativeWindow()
    {
        // Reading Handle creates the window handle if it does not exist yet. The value is then
        // narrowed to 32 bits.
        return getControl().Handle.ToInt32();
    }

    /// <summary>
    /// The cases are the template item types that count as buttons. An item without a template
    /// returns -1 and is never a button.
    /// </summary>
    public bool isButtonType()
    {
        switch (getType())
        {
            case (int)EScreenItemType.NWFGRAPHICBUTTONITEM_TYPE:
            case (int)EScreenItemType.NWFCHECKBOXITEM_TYPE:
            case (int)EScreenItemType.NWFRADIOBUTTONITEM_TYPE:
            case (int)EScreenItemType.NWFGRAPHICTEXTBUTTONITEM_TYPE:
            case (int)EScreenItemType.NWFADDRESSWIDGETITEM_TYPE:
            case (int)EScreenItemType.NWFNAMESWIDGETITEM_TYPE:
            case (int)EScreenItemType.NWFDATEWIDGETITEM_TYPE:
            case 23:
                return true;
        }
        return false;
    }

    public unsafe UInt32 getFlags()
    {
        // Without a template, getFlags returns 0 and setFlags does nothing.
        if (screenTemplateItem != null)
        {
            return (UInt32)screenTemplateItem->flags;
        }
        return 0;
    }

    public unsafe void setFlags(UInt32 newFlags)
    {
        if (screenTemplateItem != null)
        {
            screenTemplateItem->flags = (Int32)newFlags;
        }
    }

    public unsafe void setItemName(std.wstring* name)
    {
        itemName = StringConverter.convert(name);
    }

    public virtual void deactivate()
    {
        getControl().Enabled = false;
    }

    public virtual void activate()
    {
        getControl().Enabled = true;
    }

    public virtual unsafe void hide()
    {
        if (screenTemplateItem != null)
        {
            // The hidden flag is written back into the shared template, so the flag records the
            // visibility. Because initializeControl reads this flag, a control set up again later
            // starts hidden. show clears the same flag.
            screenTemplateItem->flags |= (Int32)ScreenItemFlag.screenItemHidden;
        }
        getControl().Hide();
    }

    public virtual unsafe void show()
    {
        if (screenTemplateItem != null)
        {
            screenTemplateItem->flags &= ~(Int32)ScreenItemFlag.screenItemHidden;
        }
        getControl().Show();
    }

    public virtual void forceRedraw()
    {
        getControl().Invalidate();
    }

    public virtual unsafe void getRect(tagRECT* box)
    {
        box->left = this.box.left;
        box->right = this.box.right;
        box->top = this.box.top;
        box->bottom = this.box.bottom;
    }

    /// <summary>
    /// In the base class, move only updates the stored box and moves no control; subclasses that
    /// own a real control forward the rectangle to their container.
    /// </summary>
    public virtual unsafe void move(tagRECT* box)
    {
        this.box.left = box->left;
        this.box.right = box->right;
        this.box.top = box->top;
        this.box.bottom = box->bottom;
    }

    public virtual int measureHeight(Int32 desiredLines)
    {
        // desiredLines is ignored here. For example, a box with top 10 and bottom 40 measures 30.
        return box.bottom - box.top;
    }

    public virtual int measureWidth()
    {
        return box.right - box.left;
    }

    public virtual unsafe void getTrueDimensions(tagRECT* dimensions)
    {
        getRect(dimensions);
    }

    public virtual unsafe void setText(std.wstring* text) { }

    //
    // Item specific behavior, overridden where supported:
    //

    public virtual int getEntryType() { return 0; }
    public virtual void undo() { }
    public virtual void copy() { }
    public virtual void cut() { }
    public virtual void paste() { }
    public virtual void clear() { }
    public virtual void selectAll() { }
    public virtual void spellcheck() { }
    public virtual void spellcheckInteractively() { }
    public virtual void printPDF() { }
    public virtual unsafe void setPML(std.wstring* pml, bool isPrintPreview) { }
    public virtual void refreshWithPrintOptions() { }
    public virtual unsafe void refreshWithTabContent(ScreenBehavior* sb) { }
    public virtual unsafe void setTabContent(std.wstring* newContent) { }
    public virtual unsafe void setGuideHelpTabContent(std.tab_info_vector* newContent) { }
    public virtual unsafe void scrollToNamedLink(std.wstring* linkName) { }
    public virtual bool canCopySelectedText() { return false; }
    public virtual unsafe void setScreenField(std.wstring* field) { }
    public virtual int getSelectedIndex() { return -1; }
    public virtual void clearLines(Int32 startLine, Int32 endLine) { }
    public virtual int countLines() { return 0; }
    public virtual unsafe void setLine(Int32 whichLine, std.wstring* text) { }
    public virtual void selectLine(Int32 whichLine, bool onlyOne) { }
    public virtual bool isLineSelected(Int32 whichLine) { return false; }
    public virtual unsafe int appendLine(std.wstring* theLine) { return 0; }
    public virtual unsafe int appendColumnarLine(std.wstring* lineItems, Int32 cntItems, Int32 reference) { return 0; }
    public virtual unsafe int appendDocChoicesLine(std.wstring* theLine, Int32 itemType, Int32 iconIndex) { return 0; }
    public virtual bool isLineDisabled(Int32 whichLine) { return false; }
    public virtual unsafe void setDeleteButtonToolTip(std.wstring* toolTip) { }
    public virtual unsafe int appendFractionListLine(std.wstring* name, std.wstring* value, Int32 reference) { return 0; }
    public virtual unsafe bool getFractionListLine(Int32 whichLine, std.wstring* rValue) { return false; }
    public virtual unsafe bool setFractionListLine(Int32 whichLine, std.wstring* fraction) { return false; }

    public virtual unsafe bool getSelectedCell(Cell* cell)
    {
        // Column -1 marks that no cell is selected, alongside the false return.
        cell->column = -1;
        return false;
    }

    public virtual void selectCell(Cell cell) { }
    public virtual void scrollDown(bool isPageKey) { }
    public virtual void scrollUp(bool isPageKey) { }
    public virtual bool getState() { return false; }
    public virtual void setState(bool value) { }
    public virtual void setProgressMax(Int32 max) { }
    public virtual int getProgressMax() { return 0; }
    public virtual void setProgressPosition(Int32 position) { }
    public virtual int getProgressPosition() { return 0; }
    public virtual bool isScrollingVertically() { return false; }
    public virtual int getVerticalScrollbarWidth() { return 0; }
    public virtual int getVerticalScrollbarValue() { return 0; }
    public virtual void setVerticalScrollbarValue(Int32 newValue) { }
    public virtual unsafe void showPopupMenu(std.wstring* eventPrefix, std.wstring* menuItems, Int32 cntItems) { }

    public virtual void setDirty(bool isDirty)
    {
        // This flag is only recorded here; isDirty reports it back.
        itemChangesMade = isDirty;
    }

    public virtual bool isDirty()
    {
        return itemChangesMade;
    }

    //
    // Event handlers:
    //

    public unsafe void handleEnter(Object sender, EventArgs e)
    {
        NWFMapFromCDefinitions.itemEntered(view, this);
    }

    public unsafe void checkDefaultButtonHit(Object sender, KeyPressEventArgs e)
    {
        // Only a carriage return, which is what the Enter key sends, presses the view's default
        // button.
        if (e.KeyChar == '\r')
        {
            NWFMapFromCDefinitions.pressDefaultButton(view);
        }
    }

    //
    // Disposal:
    //

    protected virtual void Dispose(bool disposing)
    {
        // Unmanaged memory is released only on the disposing path, so if Dispose is never called,
        // the FontBuilder block is never freed.
        if (disposing)
        {
            releaseResources();
        }
    }

    public void Dispose()
    {
        // SuppressFinalize stops the garbage collector from running a finalizer for this object
        // after its resources have already been released.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
