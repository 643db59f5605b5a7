/// <summary>
/// Shows a template image in a picture box and also acts as a ControlContainer, so other items can
/// sit on top of it. initializeControl fills the box from getImage, which reads the bitmap resource
/// here; the JPEG and PNG items override it, and getFormat in the same way. Children added through
/// addControl go to the front of the z-order. moveControl and getControlRect hand the child to
/// ContainedControls together with this item's own top-left corner, which getRect takes from the
/// outer container. This item must therefore be in a container before its children are placed.
/// getTrueDimensions reports the image size, so initializeControl must have run first.
/// </summary>
internal class NWFPictItem : NWFViewItem, ControlContainer
{
	private System.Windows.Forms.PictureBox control;

	public unsafe NWFPictItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			this.control = new SimplePictureBox();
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

	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}

	public override void initializeControl()
	{
		base.initializeControl();
		control.Image = getImage();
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
		dimensions->right = control.Image.Width;
		dimensions->bottom = control.Image.Height;
	}

	public virtual void addControl(System.Windows.Forms.Control control)
	{
		this.control.Controls.Add(control);
		this.control.Controls.SetChildIndex(control, 0);
	}

	public virtual void removeControl(System.Windows.Forms.Control control)
	{
		this.control.Controls.Remove(control);
	}

	public virtual System.Windows.Forms.Control.ControlCollection getControlCollection()
	{
		return control.Controls;
	}

	/// <summary>
	/// Child rectangles are in view coordinates, like this item's own.
	/// </summary>
	public virtual unsafe void moveControl(System.Windows.Forms.Control control, tagRECT* box)
	{
		ContainedControls.move(control, box, clientOrigin());
	}

	public virtual unsafe void getControlRect(System.Windows.Forms.Control control, tagRECT* box)
	{
		ContainedControls.getRect(control, box, clientOrigin());
	}

	private unsafe System.Drawing.Point clientOrigin()
	{
		tagRECT own;
		getRect(&own);
		return new System.Drawing.Point(own.left, own.top);
	}

	protected virtual unsafe System.Drawing.Image getImage()
	{
		return imageFetcher.getImageFromBitmapResource(screenTemplateItem->mBitmapId);
	}

	protected virtual unsafe int getFormat()
	{
		return screenTemplateItem->mBitmapFormat;
	}
}
