/*
 * Wraps a GraphicTextButton control as a screen item whose text, margins, state images, text color
 * and font all come from its ScreenTemplateItem. The constructor only creates the control, and
 * initializeControl must run afterward to apply the template. Because getControl returns this
 * control, the base class's flag, tooltip and event setup also lands on the button. addToContainer
 * must be called before getRect or move, which forward to the container; removeFromContainer
 * clears the container again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// This is a graphic text button for additional display flexibility over standard button item
/// </summary>
/// <remarks>
/// This button can display text and bitmaps. It can be centered as required and other features.
/// </remarks>
/// <see cref="GraphicTextButton"/>
internal class NWFGraphicTextButtonItem : NWFViewItem
{
    private GraphicTextButton control;
    private String text;

    public unsafe NWFGraphicTextButtonItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        // If anything in the try block throws, Dispose(true) frees the font builder memory and the
        // image fetcher that the base constructor already allocated.
        Boolean constructed = false;
        try
        {
            this.control = new GraphicTextButton();
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                Dispose(true);
            }
        }
    }

    public override unsafe void initializeControl()
    {
        base.initializeControl();
        ScreenTemplateItem* sti = this.screenTemplateItem;
        // Content with a _Mysize of zero leaves both the text field and the control's text
        // unchanged.
        if (sti->content._Mysize != 0)
        {
            this.setText(&sti->content);
        }
        this.control.marginLeft = sti->marginL;
        this.control.marginRight = sti->marginR;
        this.control.marginTop = sti->marginTop;
        this.control.marginBottom = sti->marginBot;
        // A bitmap imageType loads seven state images by bitmap handle, and a PNG imageType loads
        // them by resource id. Any other imageType leaves all seven images unassigned.
        if (sti->imageType == (Int32)EGraphicTextButtonBitmapType.GRAPHIC_TEXT_BUTTON_BITMAP_TYPE_BITMAP)
        {
            this.control.disabledImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapDisabled);
            this.control.normalImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapU);
            this.control.hoverImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapH);
            this.control.pressedImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapP);
            this.control.defaultImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapD);
            this.control.defaultPressedImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapDP);
            this.control.defaultHoverImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapDH);
        }
        else if (sti->imageType == (Int32)EGraphicTextButtonBitmapType.GRAPHIC_TEXT_BUTTON_BITMAP_TYPE_PNG)
        {
            this.control.disabledImage = imageFetcher.getImageFromPngResource(sti->idPngDisabled);
            this.control.normalImage = imageFetcher.getImageFromPngResource(sti->idPngU);
            this.control.hoverImage = imageFetcher.getImageFromPngResource(sti->idPngH);
            this.control.pressedImage = imageFetcher.getImageFromPngResource(sti->idPngP);
            this.control.defaultImage = imageFetcher.getImageFromPngResource(sti->idPngD);
            this.control.defaultPressedImage = imageFetcher.getImageFromPngResource(sti->idPngDP);
            this.control.defaultHoverImage = imageFetcher.getImageFromPngResource(sti->idPngDH);
        }
        this.control.AutoSize = false;
        // colorTextFG holds red in the low byte, green in the next byte and blue in the third, and
        // the top byte is ignored. For example, 0x00FF8000 gives red 0, green 128 and blue 255.
        UInt32 color = (UInt32)sti->colorTextFG;
        Color newColor = Color.FromArgb((Byte)color, (Byte)(color >> 8), (Byte)(color >> 16));
        this.control.ForeColor = newColor;
        // Only items whose template type is exactly the graphic text button type get a font built
        // from the template; any other type keeps the control's default font.
        if (sti->type == (Int32)EScreenItemType.NWFGRAPHICTEXTBUTTONITEM_TYPE)
        {
            this.control.Font = fontBuilder->
                createFont(&sti->font, sti->fontSize, sti->fontStyle);
        }
        this.control.Click += new EventHandler(handleClick);
    }

    public override void addToContainer(ControlContainer container)
    {
        this.container = container;
        container.addControl(control);
    }

    public override void removeFromContainer()
    {
        this.container.removeControl(control);
        this.container = null;
    }

    public override unsafe void getRect(tagRECT *box)
    {
        this.container.getControlRect(control, box);
    }

    public override unsafe void move(tagRECT *box)
    {
        this.container.moveControl(control, box);
    }

    public override int measureWidth()
    {
        // The width comes from the background image alone, not from the text or the seven state
        // images.
        return control.BackgroundImage.Width;
    }

    public override unsafe void setText(std.wstring *text)
    {
        String t = StringConverter.convert(text);
        this.text = t;
        control.Text = t;
    }

    public override Control getControl()
    {
        return control;
    }
}
