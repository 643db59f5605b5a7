internal partial class NWFListItem : NWFViewItem
{
	private bool showTooltips;
	private System.Windows.Forms.ListBox control;

	public unsafe NWFListItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			this.control = new System.Windows.Forms.ListBox();
			// Tooltips are on unless bit 0x00800000 is set in the template flags.
			showTooltips = ((sti->mFlags & 0x00800000) == 0);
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

	public override int measureHeight(int desiredLines)
	{
		if (desiredLines > 0)
		{
			// For n lines the height is n item heights plus 2, so 5 lines at 13 give 67. Zero or a
			// negative count returns the current height.
			return control.ItemHeight * desiredLines + 2;
		}
		else
		{
			return control.Height;
		}
	}

	public override int measureWidth()
	{
		return control.Width;
	}

	public override unsafe int appendLine(std.wstring* theLine)
	{
		return control.Items.Add(StringConverter.convert(theLine));
	}

	public override int getSelectedIndex()
	{
		if (control.SelectedIndices.Count > 0)
		{
			return control.SelectedIndices[0];
		}
		else
		{
			return -1;
		}
	}

	public override int countLines()
	{
		return control.Items.Count;
	}

	public override unsafe void setLine(int whichLine, std.wstring* text)
	{
		if (whichLine >= 0 && whichLine < control.Items.Count)
		{
			// The selection handler is detached while the line's text is replaced, so the
			// replacement does not report a selection change. It is attached again right after.
			control.SelectedIndexChanged -= new System.EventHandler(this.handleSelectedIndexChanged);
			control.Items[whichLine] = StringConverter.convert(text);
			control.SelectedIndexChanged += new System.EventHandler(this.handleSelectedIndexChanged);
		}
	}

	public override void selectLine(int whichLine, bool onlyOne)
	{
		// Clearing happens before the range check, so onlyOne with an invalid index leaves nothing
		// selected.
		if (onlyOne)
		{
			control.ClearSelected();
		}
		if (whichLine >= 0 && whichLine < control.Items.Count)
		{
			control.SetSelected(whichLine, true);
		}
	}

	public override void clearLines(int startLine, int endLine)
	{
		// A start of 0 with an end of -1 clears every line. Otherwise lines are removed from
		// endLine down to startLine inclusive, so 2..4 removes 4, then 3, then 2, and the lower
		// indexes stay valid while it runs. Both ends must lie in the list, since RemoveAt throws
		// otherwise.
		if (startLine == 0 && endLine == -1)
		{
			control.Items.Clear();
		}
		else
		{
			for (int lineIter = endLine; lineIter >= startLine; lineIter--)
			{
				control.Items.RemoveAt(lineIter);
			}
		}
	}

	public override bool isLineSelected(int whichLine)
	{
		if (whichLine >= 0 && whichLine < control.Items.Count)
		{
			return control.GetSelected(whichLine);
		}
		else
		{
			return false;
		}
	}

	public override unsafe bool getSelectedCell(Cell* cell)
	{
		// Only the row of the cell is filled in; it is -1 when nothing is selected, and the return
		// value says whether a row was found.
		short selectedIndex = (short)getSelectedIndex();
		cell->cellRow = selectedIndex;
		return selectedIndex != -1;
	}

	public override unsafe void setScreenField(std.wstring* field)
	{
		// A line equal to the field (ignoring case) is chosen; else FindString's prefix match
		// chooses the first line starting with the field text.
		string text = StringConverter.convert(field);
		int index = control.FindStringExact(text);
		if (-1 == index)
			index = control.FindString(text);
		if (-1 != index)
		{
			// In single-selection mode the index replaces the selection. In other modes
			// SetSelected adds the line and keeps any lines already selected.
			if (System.Windows.Forms.SelectionMode.One == control.SelectionMode)
			{
				control.SelectedIndex = index;
			}
			else
			{
				control.SetSelected(index, true);
			}
		}
	}

	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}
}
