internal partial class NWFIconItem
{
	private System.Drawing.Icon loadIcon(int iconId)
	{
		throw new System.NotImplementedException();
	}
}
