internal partial class NWFPaneItem
{
	private void handleLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
	{
		throw new System.NotImplementedException();
	}

	public virtual unsafe void moveControl(System.Windows.Forms.Control control, tagRECT* box)
	{
		throw new System.NotImplementedException();
	}

	public virtual unsafe void getControlRect(System.Windows.Forms.Control control, tagRECT* box)
	{
		throw new System.NotImplementedException();
	}
}
