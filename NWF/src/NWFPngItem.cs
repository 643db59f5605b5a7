/// <summary>
/// A picture item that loads its image from the template's PNG file path when one is given, and
/// from its PNG resource id otherwise. It reports the PNG format field.
/// </summary>
internal class NWFPngItem : NWFPictItem
{
	public unsafe NWFPngItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
	}

	protected override unsafe System.Drawing.Image getImage()
	{
		if (screenTemplateItem->mPngFile.empty())
		{
			return imageFetcher.getImageFromPngResource(screenTemplateItem->mPngId);
		}
		else
		{
			return imageFetcher.getImageFromPngFile(&screenTemplateItem->mPngFile);
		}
	}

	protected override unsafe int getFormat()
	{
		return screenTemplateItem->mPngFormat;
	}
}
