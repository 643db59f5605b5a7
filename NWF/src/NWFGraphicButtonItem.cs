using System;
using System.Windows.Forms;

/// <summary>
/// Graphic buttons are optionally created with bitmaps for the enabled
/// and disabled states.
/// </summary>
/// <remarks>
/// If only one is drawn, it will be used in both states.
/// </remarks>
/// <see cref="GraphicButton"/>
internal class NWFGraphicButtonItem : NWFViewItem
{
    private GraphicButton control;

    public unsafe NWFGraphicButtonItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        Boolean constructed = false;
        try
        {
            this.control = new GraphicButton();
            // Non-selectable buttons are left out of the tab cycle.
            if ((sti->flags & (Int32)ScreenItemFlag.screenItemSelectable) == 0) // Item is not selectable
                this.control.TabStop = false;   // Do this so the tab cycle will skip it

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                Dispose(true);
            }
        }
    }

    //
	// Defined methods:
	//

    /// <summary>
    /// The button shows bitmap resource hbitmapU, and hbitmapDisabled while disabled.
    /// </summary>
    public override unsafe void initializeControl()
    {
        base.initializeControl();
        control.loadImages(imageFetcher, screenTemplateItem);
        control.Click += new EventHandler(handleClick);
    }

    public override void addToContainer(ControlContainer container)
    {
        this.container = container;
        container.addControl(control);
    }

    public override void removeFromContainer()
    {
        this.container.removeControl(control);
        this.container = null;
    }

    public override unsafe void getRect(tagRECT *box)
    {
        this.container.getControlRect(control, box);
    }

    public override unsafe void move(tagRECT *box)
    {
        this.container.moveControl(control, box);
    }

    /// <summary>
    /// Sizes come from the normal-state image. Without one the button measures 0 by 0.
    /// </summary>
    public override int measureWidth()
    {
        if (control.normalImage != null)
        {
            return control.normalImage.Width;
        }
        return 0;
    }

    public override int measureHeight(Int32 desiredLines)
    {
        if (control.normalImage != null)
        {
            return control.normalImage.Height;
        }
        return 0;
    }

    public override unsafe void getTrueDimensions(tagRECT *dimensions)
    {
        dimensions->left = 0;
        dimensions->top = 0;
        if (control.normalImage != null)
        {
            dimensions->right = control.normalImage.Width;
            dimensions->bottom = control.normalImage.Height;
        }
        else
        {
            dimensions->right = 0;
            dimensions->bottom = 0;
        }
    }

	// Give this graphic button the ability to display a context menu...
	public override unsafe void showPopupMenu(std.wstring *eventPrefix, std.wstring *menuItems, Int32 cntItems)
	{
	    NWFContextMenuStrip contextMenu =
            new NWFContextMenuStrip(StringConverter.convert(eventPrefix));

        for (int i = 0; i < cntItems; i++)
        {
            contextMenu.addMenuItem(StringConverter.convert(&menuItems[i]), i);
        }
        contextMenu.MenuClick += new MenuClickEventHandler(handlePopupMenuSelection);
        // The menu opens just below the button's bottom-left corner, not at the mouse pointer.
        contextMenu.Show(control, 0, control.Height);
    }

    public override Control getControl()
    {
        return control;
    }
}
