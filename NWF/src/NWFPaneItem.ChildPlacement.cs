internal partial class NWFPaneItem
{
	/// <summary>Tells the application the pane is laid out again, so it can place its children.</summary>
	private unsafe void handleLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
	{
		NWFMapFromCDefinitions.notify(view, "layout", getItemID(), null);
	}

	/// <summary>
	/// Child rectangles are in view coordinates; the pane's own rectangle and its scroll position
	/// (AutoScrollPosition, negative once scrolled) give where its client area starts.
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
		container.getControlRect(this.control, &own);
		System.Drawing.Point scroll = this.control.AutoScrollPosition;
		return new System.Drawing.Point(own.left - scroll.X, own.top - scroll.Y);
	}
}
