internal partial class NWFListItem
{
	public override unsafe void initializeControl()
	{
		base.initializeControl();
		control.SelectedIndexChanged += new System.EventHandler(this.handleSelectedIndexChanged);
		if (showTooltips)
		{
			control.MouseMove += new System.Windows.Forms.MouseEventHandler(this.handleMouseMove);
		}
	}

	/// <summary>Tells the application which line was chosen, with its text.</summary>
	private unsafe void handleSelectedIndexChanged(object sender, System.EventArgs e)
	{
		object line = control.SelectedItem;
		NWFMapFromCDefinitions.notify(view, "selected", getItemID(), line != null ? line.ToString() : null);
	}

	/// <summary>Shows the line under the pointer as the list's tooltip, so a line too long for the
	/// list can still be read.</summary>
	private unsafe void handleMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		int index = control.IndexFromPoint(e.Location);
		NWFMapFromCDefinitions.getMainForm(view).setTooltipText(control, index >= 0 ? control.Items[index].ToString() : null);
	}
}
