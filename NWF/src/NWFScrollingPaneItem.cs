internal partial class NWFScrollingPaneItem : NWFPaneItem
{
	public unsafe NWFScrollingPaneItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
	}

	public override void initializeControl()
	{
		base.initializeControl();
		// With AutoScroll on, the panel shows scroll bars when its children reach past its bounds.
		// Scroll bar and mouse wheel movement go to scrolling and mouseScrolling.
		control.AutoSize = false;
		control.AutoScroll = true;
		control.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrolling);
		control.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.mouseScrolling);
	}

	public override void scrollDown(bool isPageKey)
	{
		// The last argument chooses the direction: false scrolls down and true scrolls up.
		scroll(control, isPageKey, false);
	}

	public override void scrollUp(bool isPageKey)
	{
		scroll(control, isPageKey, true);
	}

	public override int getVerticalScrollbarValue()
	{
		int value = 0;
		VScrollExposingPanel p = control;
		if (p != null)
		{
			value = p.VerticalScroll.Value;
		}
		return value;
	}

	public override void setVerticalScrollbarValue(int newValue)
	{
		VScrollExposingPanel p = control;
		if (p != null)
		{
			// VerticalScroll.Value throws ArgumentOutOfRangeException outside the scroll range, so
			// callers must pass a value inside that range.
			p.VerticalScroll.Value = newValue;
		}
	}
}
