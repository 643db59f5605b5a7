internal partial class NWFStaticTextItem
{
    /// <summary>
    /// True when the text lies over a picture (bitmap, JPEG or PNG) or pane (plain or scrolling) of
    /// the view's template, whose drawing must show through it.
    /// </summary>
    private unsafe bool needsTransparentBackground(ScreenTemplateItem* sti)
    {
        // Walks the template's items by index up to itemCount, so the vector must hold at least
        // that many ScreenTemplateItem entries.
        ScreenTemplate* st = (ScreenTemplate*)view->screenTemplate;
        ScreenTemplateItem* items = (ScreenTemplateItem*)st->items.first;
        for (int i = 0; i < st->itemCount; i++)
        {
            tagRECT* r = &items[i].rect;
            switch (items[i].type)
            {
                case (int)EScreenItemType.NWFPICTITEM_TYPE:
                case (int)EScreenItemType.NWFJPEGITEM_TYPE:
                case (int)EScreenItemType.NWFPNGITEM_TYPE:
                case (int)EScreenItemType.NWFPANEITEM_TYPE:
                case (int)EScreenItemType.NWFSCROLLINGPANEITEM_TYPE:
                    // Strict overlap on both axes, so rectangles that only share an edge do not
                    // count: a picture at left 0, right 100 and text at left 100, right 200 fail
                    // the test because 100 < 100 is false.
                    if (r->left < sti->rect.right && sti->rect.left < r->right && r->top < sti->rect.bottom && sti->rect.top < r->bottom)
                    {
                        return true;
                    }
                    break;
            }
        }
        return false;
    }

    public override unsafe void initializeControl()
    {
        base.initializeControl();
        // The font is set before the text, so setText works with the template's font.
        control.Font = fontBuilder->createFont(&screenTemplateItem->mFont, screenTemplateItem->mFontSizeWithoutMod, screenTemplateItem->mFontModifiers);
        // With AutoSize off, the label keeps the size that move gives it rather than fitting its
        // text.
        control.AutoSize = false;
        setText(&screenTemplateItem->mText);
    }

    public override unsafe void move(tagRECT* box)
    {
        container.moveControl(control, box);
    }
}
