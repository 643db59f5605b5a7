internal partial class NWFRadioButtonItem : NWFViewItem
{
	private System.Windows.Forms.RadioButton control;
	/// <summary>
	/// The group name from the template. setState unchecks every radio button in the same container
	/// whose item has this name.
	/// </summary>
	private string group;

	public unsafe NWFRadioButtonItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			 control = new System.Windows.Forms.RadioButton();
			control.TabStop = true;
			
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

		group = StringConverter.convert(&screenTemplateItem->mGroup);

		control.AutoSize = false;
		// With System flat style, the operating system draws the button.
		control.FlatStyle = System.Windows.Forms.FlatStyle.System;
		control.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
		control.TextAlign = System.Drawing.ContentAlignment.TopLeft;
		control.Font = fontBuilder->createFont(&screenTemplateItem->mFont, screenTemplateItem->mFontSizeWithoutMod, screenTemplateItem->mFontModifiers);
		// Checked is set before the handlers are attached, so the starting state does not raise
		// handleItemChangesMade.
		control.Checked = screenTemplateItem->mChecked;
		// With AutoCheck off, a click does not change the check mark by itself. The click only
		// reaches handleClick, and the mark changes through setState.
		control.AutoCheck = false;
		control.Click += new System.EventHandler(this.handleClick);
		control.CheckedChanged += new System.EventHandler(this.handleItemChangesMade);
		// The tag points back to this item, so setState can find sibling buttons and read their
		// groups.
		control.Tag = this;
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
	/// The width is the measured text width plus the padding width, truncated to an int.
	/// </summary>
	public override int measureWidth()
	{
		System.Drawing.Graphics g = control.CreateGraphics();
		System.Drawing.SizeF labelSize, totalPadding;
		string text = control.Text;
		labelSize = g.MeasureString(text, control.Font);
		totalPadding = getLabelPadding();
		labelSize = labelSize + totalPadding;
		if (g != null)
			g.Dispose();
		return (int)labelSize.Width;
	}

	public override bool getState()
	{
		return control.Checked;
	}

	/// <summary>
	/// Unchecks every radio button in this item's container whose item has the same group, this one
	/// included, and then sets this button. For example, with buttons X, Y and Z in group A,
	/// setState(true) on Y unchecks X and Z and checks Y, while setState(false) leaves the whole
	/// group unchecked. Buttons in other containers are not touched, and addToContainer must have
	/// run first.
	/// </summary>
	public override void setState(bool value)
	{
		string myGroup = getGroup();
		foreach (System.Windows.Forms.Control child in container.getControlCollection())
		{
			System.Windows.Forms.RadioButton radioButton = child as System.Windows.Forms.RadioButton;
			if (radioButton != null && radioButton.Tag != null)
			{
				NWFRadioButtonItem item = radioButton.Tag as NWFRadioButtonItem;
				if (item != null && item.getGroup() == myGroup)
				{
					radioButton.Checked = false;
				}
			}
		}
		control.Checked = value;
	}

	public override unsafe void setText(std.wstring* text)
	{
		control.Text = StringConverter.convert(text);
		control.Invalidate();
	}

	public string getGroup()
	{
		return group;
	}


	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}

	/// <summary>
	/// Takes the preferred size with twice the text width as room and subtracts the text size,
	/// leaving the width and height that the radio glyph and margins need.
	/// </summary>
	private System.Drawing.Size getLabelPadding()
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

}
