/// <summary>
/// Stands in for an unknown item id, so callers always get an item to call into. A null item
/// created without a template (the view's fallback) reports type -1.
/// </summary>
internal partial class NWFNullItem
{
    public unsafe NWFNullItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
    {
    }
}
