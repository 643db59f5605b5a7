internal partial class NWFScrollingPaneItem
{
	/// <summary>Moves by a line (SmallChange) or a page (LargeChange), kept within the range the
	/// scroll bar can show.</summary>
	private void scroll(VScrollExposingPanel p, bool isPageKey, bool up)
	{
		System.Windows.Forms.VScrollProperties bar = p.VerticalScroll;
		int change = isPageKey ? bar.LargeChange : bar.SmallChange;
		int value = bar.Value + (up ? -change : change);
		bar.Value = System.Math.Max(bar.Minimum, System.Math.Min(value, bar.Maximum - bar.LargeChange + 1));
	}

	private unsafe void scrolling(object sender, System.Windows.Forms.ScrollEventArgs e)
	{
		NWFMapFromCDefinitions.notify(view, "scrolled", getItemID(), e.NewValue.ToString());
	}

	private unsafe void mouseScrolling(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		NWFMapFromCDefinitions.notify(view, "scrolled", getItemID(), control.VerticalScroll.Value.ToString());
	}
}
