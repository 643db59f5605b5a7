internal partial class NWFListItem
{
	private void handleSelectedIndexChanged(object sender, System.EventArgs e)
	{
		throw new System.NotImplementedException();
	}
}
