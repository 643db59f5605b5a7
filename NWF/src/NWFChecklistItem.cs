/*
 * Wraps a WinForms ListBox as a view item whose lines each carry a state and are painted by the
 * item itself. The constructor only creates the list. initializeControl must run before the list
 * is used, because it sets single selection, owner drawing through drawItem and a line height
 * taken from the template font. appendLine stores each line as a ChecklistLine with its state,
 * isLineDisabled reads that state back, and drawItem uses it to choose the text colour. Adding,
 * removing and positioning all go through the container stored by addToContainer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal class NWFChecklistItem : NWFViewItem
{
	private System.Windows.Forms.ListBox control;

	public unsafe NWFChecklistItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			this.control = new System.Windows.Forms.ListBox();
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

		control.AutoSize = false;
		control.SelectionMode = SelectionMode.One;
		control.DrawMode = DrawMode.OwnerDrawFixed;
		control.DrawItem += new DrawItemEventHandler(this.drawItem);
		control.Font = fontBuilder->createFont(&screenTemplateItem->mFont, screenTemplateItem->mFontSizeWithoutMod, screenTemplateItem->mFontModifiers);
		// The item height is the font's line height rounded up, so 14.3 becomes 15, and
		// owner-drawn text fits each row. measureHeight builds on this value.
		control.ItemHeight = (int)Math.Ceiling(control.Font.GetHeight());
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
			// For n lines the height is n item heights plus 10, so 4 lines at 15 give 70. Zero or
			// a negative count returns the current height instead.
			return control.ItemHeight * desiredLines + 10;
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

	public override int countLines()
	{
		return control.Items.Count;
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

	public override void selectLine(int whichLine, bool onlyOne)
	{
		// An index outside the list does nothing at all; when onlyOne is set, the existing
		// selection is not cleared either.
		if (whichLine >= 0 && whichLine < control.Items.Count)
		{
			if (onlyOne)
			{
				control.ClearSelected();
			}
			control.SetSelected(whichLine, true);
		}
	}

	public virtual unsafe int appendLine(std.wstring* theLine, int lineState)
	{
		// Returns the index at which the new line was added. The text and its state are kept
		// together in one ChecklistLine.
		return control.Items.Add(new ChecklistLine(StringConverter.convert(theLine), lineState));
	}

	public override bool isLineDisabled(int whichLine)
	{
		if (whichLine >= 0 && whichLine < control.Items.Count)
		{
			ChecklistLine line = control.Items[whichLine] as ChecklistLine;
			if (line != null)
			{
				// Only state 2 counts as disabled. An index out of range, or an item that is not a
				// ChecklistLine, gives false.
				return (line.lineState == 2);
			}
		}
		return false;
	}

	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}

	private void drawItem(object sender, DrawItemEventArgs e)
	{
		int index = e.Index;

		// Draw the background of the ListBox control for each item.
		e.DrawBackground();
		// An empty list that takes focus is drawn with index -1: there is no line to draw.
		if (index < 0)
		{
			return;
		}
		Brush myBrush = Brushes.Black;
		// Draw the current item text based on the current Font and the custom brush settings.
		if (isLineDisabled(index))
		{
			myBrush = Brushes.Gray;
		}
		else if ((e.State & DrawItemState.Selected) != 0)
		{
			myBrush = Brushes.White;
		}
		RectangleF bounds = (RectangleF)e.Bounds;
		// The drawn text is the item's ToString, inside the row bounds given by the event.
		e.Graphics.DrawString(control.Items[index].ToString(), e.Font, myBrush, bounds, System.Drawing.StringFormat.GenericDefault);
		// If the ListBox has focus, draw a focus rectangle around the selected item.
		e.DrawFocusRectangle();
	}
}
