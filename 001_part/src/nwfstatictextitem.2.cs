internal partial class NWFStaticTextItem
{
    private unsafe bool needsTransparentBackground(ScreenTemplateItem* sti)
    {
        throw new System.NotImplementedException();
    }
}
