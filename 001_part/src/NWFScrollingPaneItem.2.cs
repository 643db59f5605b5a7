internal partial class NWFScrollingPaneItem
{
	private void scroll(VScrollExposingPanel p, bool isPageKey, bool up)
	{
		throw new System.NotImplementedException();
	}

	private void scrolling(object sender, System.Windows.Forms.ScrollEventArgs e)
	{
		throw new System.NotImplementedException();
	}

	private void mouseScrolling(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		throw new System.NotImplementedException();
	}
}
