internal partial class NWFCheckBoxItem : NWFViewItem
{
	private System.Windows.Forms.CheckBox control;

	public unsafe NWFCheckBoxItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		// If creating the CheckBox throws, success stays false and the finally block calls
		// Dispose(true), so the half-built item is released before the exception leaves the
		// constructor. On success nothing is disposed here.
		bool success = false;
		try
		{
			control = new System.Windows.Forms.CheckBox();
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

		string text = StringConverter.convert(&screenTemplateItem->mText);

		control.Text = text;

		// With auto-sizing off, the checkbox keeps the rectangle it is given through move and does
		// not resize to fit its text.
		control.AutoSize = false;

		control.Font = fontBuilder->createFont(&screenTemplateItem->mFont, screenTemplateItem->mFontSizeWithoutMod, screenTemplateItem->mFontModifiers);
		// Checked is set before the handlers below are attached, so the template's starting state
		// does not raise handleItemChangesMade. Later changes through setState do raise it.
		control.Checked = screenTemplateItem->mChecked;
		control.Click += new System.EventHandler(this.handleClick);
		control.CheckedChanged += new System.EventHandler(this.handleItemChangesMade);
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

	/// <summary>
	/// Measures the label text, then asks the control for its preferred size with twice that width
	/// as room, and subtracts the text size. What is left is the space the check glyph and margins
	/// take; for example, text of 60x15 and a preferred size of 78x17 give padding of 18x2.
	/// </summary>
	public System.Drawing.Size getLabelPadding()
	{
		System.Drawing.Graphics g = control.CreateGraphics();
		System.Drawing.Size labelSize, preferredSize;
		using (g)
		{
			labelSize = System.Windows.Forms.TextRenderer.MeasureText(g, control.Text, control.Font);
		}
		preferredSize = labelSize;
		preferredSize.Width = preferredSize.Width << 1;
		System.Drawing.Size preferredControlSize = control.GetPreferredSize(preferredSize);
		return preferredControlSize - labelSize;
	}

	/// <summary>
	/// desiredLines is not used here. The height comes from wrapping the text inside the control's
	/// current size.
	/// </summary>
	public override int measureHeight(int desiredLines)
	{
	
		System.Drawing.Graphics g = control.CreateGraphics();

		string text = control.Text;
		// An empty label is measured as "M", so the result is still one line of text tall rather
		// than zero.
		if (text.Length == 0)
		{
			text = "M";
		}

		System.Drawing.SizeF sizeF = control.Size;
		System.Drawing.SizeF totalPadding = getLabelPadding();
		// The text wraps within the current size less the padding, so a narrower checkbox gives
		// more lines and a taller result.
		System.Drawing.SizeF maxTextSize = sizeF - totalPadding;
		System.Drawing.SizeF myMeasureF = g.MeasureString(text, control.Font, maxTextSize);
		System.Drawing.SizeF labelPadding = getLabelPadding();
		myMeasureF = myMeasureF + labelPadding;
		g.Dispose();

		// The height is the wrapped text plus the padding, truncated, plus 8. For example, a text
		// height of 30.4 plus padding of 2 gives 32.4, which becomes 32 and then 40.
		return (int)myMeasureF.Height + 8;
	}

	public override unsafe void setText(std.wstring* text)
	{
		control.Text = StringConverter.convert(text);
		// Invalidate makes the control repaint with the new label.
		control.Invalidate();
	}

	public override bool getState()
	{
		return control.Checked;
	}

	public override void setState(bool value)
	{
		control.Checked = value;
	}

	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}

}
