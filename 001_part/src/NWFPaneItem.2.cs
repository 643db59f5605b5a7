internal partial class NWFPaneItem
{
	/// <summary>Tells the application the pane is laid out again, so it can place its children.</summary>
	private unsafe void handleLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
	{
		NWFMapFromCDefinitions.notify(view, "layout", getItemID(), null);
	}

	/// <summary>
	/// Child rectangles are in view coordinates; the pane's own rectangle and its scroll position
	/// (AutoScrollPosition, negative once scrolled) turn them into panel coordinates.
	/// </summary>
	public virtual unsafe void moveControl(System.Windows.Forms.Control control, tagRECT* box)
	{
		tagRECT own;
		container.getControlRect(this.control, &own);
		System.Drawing.Point scroll = this.control.AutoScrollPosition;
		control.SetBounds(box->left - own.left + scroll.X, box->top - own.top + scroll.Y, box->right - box->left, box->bottom - box->top);
	}

	public virtual unsafe void getControlRect(System.Windows.Forms.Control control, tagRECT* box)
	{
		tagRECT own;
		container.getControlRect(this.control, &own);
		System.Drawing.Point scroll = this.control.AutoScrollPosition;
		box->left = own.left + control.Left - scroll.X;
		box->top = own.top + control.Top - scroll.Y;
		box->right = box->left + control.Width;
		box->bottom = box->top + control.Height;
	}
}
