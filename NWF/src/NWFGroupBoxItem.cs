/// <summary>
/// Wraps a WinForms GroupBox as a view item. The constructor creates the box and disposes the item
/// if creation throws. initializeControl applies the template font, sets the caption only when the
/// template text is not empty, and turns off auto-sizing. getRect and move work through the
/// container stored by addToContainer, so the item must be added before it is placed.
/// getTrueDimensions reports the box's current width and height with the origin at zero.
/// </summary>
internal class NWFGroupBoxItem : NWFViewItem
{
	private System.Windows.Forms.GroupBox control;
	private string text;

	public unsafe NWFGroupBoxItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			control = new System.Windows.Forms.GroupBox();
			success = true;
		}
		finally
		{
			if (!success)
			{
				Dispose(true);
			}
		}
	}

	public override unsafe void initializeControl()
	{
		base.initializeControl();

        control.Font = fontBuilder->createFont(&screenTemplateItem->mFont, screenTemplateItem->mFontSizeWithoutMod, screenTemplateItem->mFontModifiers);

		if (!screenTemplateItem->mText.empty())
		{
			control.Text = StringConverter.convert(&screenTemplateItem->mText);
		}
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

	public override unsafe void getTrueDimensions(tagRECT* dimensions)
	{
		dimensions->top = 0;
		dimensions->left = 0;
		dimensions->right = control.Width;
		dimensions->bottom = control.Height;

	}

	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}

}
