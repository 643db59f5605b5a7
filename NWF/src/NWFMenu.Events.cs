internal partial class NWFMenu
{
	/// <summary>
	/// Brings the Edit menu up to date with the current item as the menu bar opens.
	/// </summary>
	private void menuActivate(object sender, System.EventArgs e)
	{
		updateEditMenu();
	}

	/// <summary>
	/// Sends the chosen item's command id to the application.
	/// </summary>
	private unsafe void menuClick(object sender, System.EventArgs e)
	{
		ToolStripMenuItemWithId menuItem = sender as ToolStripMenuItemWithId;
		if (menuItem != null)
		{
			NWFMapFromCDefinitions.notify(view, "menu", menuItem.getId(), null);
		}
	}
}
