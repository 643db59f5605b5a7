internal partial class NWFMenu
{
	/// <summary>
	/// Pointer to the owning view; updateEditMenu reads the selected item through it.
	/// </summary>
	private unsafe NWFView* view;

	private System.Windows.Forms.MenuStrip menuStrip;
	/// <summary>
	/// Maps ids to both top-level menus and their items. Hashtable.Add throws on a duplicate key,
	/// so every id must be unique across the whole menu.
	/// </summary>
	private System.Collections.Hashtable itemsById;

	public unsafe NWFMenu(NWFView* view)
	{
		this.view = view;
		setMenuStrip(new System.Windows.Forms.MenuStrip());
		itemsById = new System.Collections.Hashtable();
	}

	public System.Windows.Forms.MenuStrip getMenuStrip()
	{
		return menuStrip;
	}

	public void setMenuStrip(System.Windows.Forms.MenuStrip menuStrip)
	{
		this.menuStrip = menuStrip;
		// Every strip passed here gets menuActivate attached, including the one the constructor
		// creates.
		this.menuStrip.MenuActivate += new System.EventHandler(this.menuActivate);
	}

	public int getHeight()
	{
		return menuStrip.Height;
	}

	public void enableMenu(int subMenuPosition, bool enabled)
	{
		// Position counts top-level entries; a position at or past the count is ignored.
		if (subMenuPosition < menuStrip.Items.Count)
		{
			menuStrip.Items[subMenuPosition].Enabled = enabled;
		}
	}

	public void enableMenuItem(int subMenuItem, bool enabled)
	{
		// Ids that are missing, or that belong to a top-level menu created as a plain
		// ToolStripMenuItem, fail this cast and are ignored. The same holds for the text and check
		// methods below.
		ToolStripMenuItemWithId menuItem = getItemById(subMenuItem) as ToolStripMenuItemWithId;
		if (menuItem != null)
		{
			menuItem.Enabled = enabled;
		}
	}

	public unsafe void changeMenuItemText(int subMenuItem, std.wstring* text)
	{
		ToolStripMenuItemWithId menuItem = getItemById(subMenuItem) as ToolStripMenuItemWithId;
		if (menuItem != null)
		{
		
			menuItem.Text = StringConverter.convert(text);
		}
	}

	public void checkMenuItem(int subMenuItem, bool @checked)
	{
		ToolStripMenuItemWithId menuItem = getItemById(subMenuItem) as ToolStripMenuItemWithId;
		if (menuItem != null)
		{
			menuItem.Checked = @checked;
		}
	}

	/// <summary>
	/// All seven ids 5101 to 5107 are disabled first. If the selected item's exact type is
	/// NWFEditItem or NWFEditWithSpellcheckItem, all seven are enabled again along with top-level
	/// menu 1; subclasses do not match this exact-type test. Otherwise only 5103 is enabled, and
	/// only when the item can copy selected text.
	/// </summary>
	public unsafe void updateEditMenu()
	{
		enableMenuItem(5101, false);
		enableMenuItem(5102, false);
		enableMenuItem(5103, false);
		enableMenuItem(5104, false);
		enableMenuItem(5105, false);
		enableMenuItem(5106, false);
		enableMenuItem(5107, false);

		// The view must have a selected item at this point, since GetType is called on it
		// directly.
		NWFViewItem selectedItem = view->getSelectedItem();
		if ((selectedItem.GetType() == typeof(NWFEditItem)) || (selectedItem.GetType() == typeof(NWFEditWithSpellcheckItem)))
		{
			enableMenu(1, true);
			enableMenuItem(5101, true);
			enableMenuItem(5102, true);
			enableMenuItem(5103, true);
			enableMenuItem(5104, true);
			enableMenuItem(5105, true);
			enableMenuItem(5106, true);
			enableMenuItem(5107, true);
		}
		else
		{
			if (selectedItem.canCopySelectedText())
			{
				enableMenuItem(5103, true);
			}
		}
	}

	/// <summary>
	/// Top-level menus get no click handler. Only items made by addMenuItem send clicks to
	/// menuClick.
	/// </summary>
	public System.Windows.Forms.ToolStripMenuItem addMenu(string text, int id)
	{
	
		System.Windows.Forms.ToolStripMenuItem menu = new System.Windows.Forms.ToolStripMenuItem(text);
		menuStrip.Items.Add(menu);
		itemsById.Add(id, menu);
		return menu;
	}

	public System.Windows.Forms.ToolStripMenuItem addMenuItem(System.Windows.Forms.ToolStripMenuItem menu, string text, System.Windows.Forms.Keys shortcutKeys, int id)
	{
		// The shortcut keys are passed to ToolStripMenuItemWithId together with the id and the
		// shared menuClick handler.
		System.Windows.Forms.ToolStripMenuItem menuItem = new ToolStripMenuItemWithId(id, text, new System.EventHandler(this.menuClick), shortcutKeys);
		menu.DropDownItems.Add(menuItem);
		itemsById.Add(id, menuItem);
		return menuItem;
	}

	public System.Windows.Forms.ToolStripMenuItem addMenuItem(System.Windows.Forms.ToolStripMenuItem menu, string text, int id)
	{
		System.Windows.Forms.ToolStripMenuItem menuItem = new ToolStripMenuItemWithId(id, text, new System.EventHandler(this.menuClick));
		menu.DropDownItems.Add(menuItem);
		itemsById.Add(id, menuItem);
		return menuItem;
	}

	public void addSeparator(System.Windows.Forms.ToolStripMenuItem menu)
	{
		// Separators get no id and are not stored in the table.
		System.Windows.Forms.ToolStripSeparator separator = new System.Windows.Forms.ToolStripSeparator();
		menu.DropDownItems.Add(separator);
	}

	public object getItemById(int id)
	{
		return itemsById[id];
	}
}
