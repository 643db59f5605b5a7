/// <summary>
/// A picture item whose image comes from the template's JPEG resource id and whose format is the
/// template's JPEG format field.
/// </summary>
internal class NWFJpegItem : NWFPictItem
{
	public unsafe NWFJpegItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
	}

	protected override unsafe System.Drawing.Image getImage()
	{
		return imageFetcher.getImageFromJpegResource(screenTemplateItem->mJpegId);
	}

	protected override unsafe int getFormat()
	{
		return screenTemplateItem->mJpegFormat;
	}
}
