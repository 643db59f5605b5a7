internal partial class NWFStaticTextItem
{
    /// <summary>
    /// True when the text lies over a picture (types 7, 24, 25) or pane (28, 29) of the view's
    /// template, whose drawing must show through it.
    /// </summary>
    private unsafe bool needsTransparentBackground(ScreenTemplateItem* sti)
    {
        ScreenTemplate* st = (ScreenTemplate*)*(int*)((byte*)view + 8);
        ScreenTemplateItem* items = (ScreenTemplateItem*)st->items.first;
        for (int i = 0; i < st->itemCount; i++)
        {
            tagRECT* r = &items[i].rect;
            switch (items[i].type)
            {
                case 7:
                case 24:
                case 25:
                case 28:
                case 29:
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
        control.Font = fontBuilder->createFont(&screenTemplateItem->mFont, screenTemplateItem->mFontSizeWithoutMod, screenTemplateItem->mFontModifiers);
        control.AutoSize = false;
        setText(&screenTemplateItem->mText);
    }

    public override unsafe void move(tagRECT* box)
    {
        container.moveControl(control, box);
    }
}
