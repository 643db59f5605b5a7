internal partial class NWFIconItem
{
	/// <summary>
	/// Reads &lt;id&gt;.ico from the resource folder; a missing icon shows blank.
	/// </summary>
	private System.Drawing.Icon loadIcon(int iconId)
	{
		string path = ImageFetcher.resourcePath(iconId, ".ico");
		return System.IO.File.Exists(path) ? new System.Drawing.Icon(path) : System.Drawing.Icon.FromHandle(new System.Drawing.Bitmap(32, 32).GetHicon());
	}
}
