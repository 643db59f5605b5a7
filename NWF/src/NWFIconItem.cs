internal partial class NWFIconItem : NWFViewItem
{
	/// <summary>
	/// The Win32 system metric index for the default icon height, passed to GetSystemMetrics.
	/// </summary>
	private const int SM_CYICON = 12;

	private System.Windows.Forms.Label control;
	private string text;

	[System.Runtime.InteropServices.DllImport("user32.dll")]
	private static extern int GetSystemMetrics(int nIndex);

	public unsafe NWFIconItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			control = new System.Windows.Forms.Label();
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

	public override unsafe void initializeControl()
	{
		base.initializeControl();
		System.Drawing.Icon icon;
		int iconId = screenTemplateItem->mIconId;

		// The loaded icon is turned into a new scaled bitmap for the label's Image and then
		// disposed, since the label keeps only the bitmap.
		icon = loadIcon(iconId);
		
		control.Image = convertIconToScaledBitmap(icon);
		icon.Dispose();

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
		// Reports the size of the scaled image rather than of the label, so the result follows the
		// system icon height.
		dimensions->right = control.Image.Width;
		dimensions->bottom = control.Image.Height;
	}


	/// <summary>
	/// Scales the icon to a square whose side is the system icon height; a 48-pixel icon becomes
	/// 32x32 when that metric is 32. The intermediate bitmap from ToBitmap is disposed once the
	/// scaled copy exists.
	/// </summary>
	protected System.Drawing.Bitmap convertIconToScaledBitmap(System.Drawing.Icon icon)
	{
		using (System.Drawing.Bitmap iconBitmap = icon.ToBitmap())
		{
			int iconHeight = GetSystemMetrics(SM_CYICON);

			return new System.Drawing.Bitmap(iconBitmap, iconHeight, iconHeight);
		}
	}
}
