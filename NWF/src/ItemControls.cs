using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>A checklist line: its text and its state (2 means disabled).</summary>
internal class ChecklistLine
{
    private string text;
    public int lineState;

    public ChecklistLine(string text, int lineState)
    {
        this.text = text;
        this.lineState = lineState;
    }

    public override string ToString()
    {
        return text;
    }
}

/// <summary>A panel that tells whether its vertical scroll bar is showing.</summary>
internal class VScrollExposingPanel : Panel
{
    public bool isScrollingVertically()
    {
        return VScroll;
    }
}

/// <summary>A picture box that shows its image at its own size and takes no focus.</summary>
internal class SimplePictureBox : PictureBox
{
    public SimplePictureBox()
    {
        SizeMode = PictureBoxSizeMode.Normal;
        TabStop = false;
    }
}

/// <summary>A label that ends text that does not fit with an ellipsis.</summary>
internal class AutoEllipsisLabel : Label
{
    public AutoEllipsisLabel()
    {
        AutoEllipsis = true;
        BackColor = Color.Transparent;
    }
}

/// <summary>A label that draws no background, so what lies under it shows through.</summary>
internal class TransparentLabel : Label
{
    public TransparentLabel()
    {
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        BackColor = Color.Transparent;
    }
}

/// <summary>A label whose text starts at its very edge.</summary>
internal class NoPaddingLabel : Label
{
    public NoPaddingLabel()
    {
        Padding = Padding.Empty;
        Margin = Padding.Empty;
    }
}

/// <summary>A tab control whose tabs are drawn flat.</summary>
internal class FlatTabControl : TabControl
{
    public FlatTabControl()
    {
        Appearance = TabAppearance.FlatButtons;
    }
}

/// <summary>A button drawn from its images: normal, and disabled when it is not enabled. With only
/// the normal image, it serves both states.</summary>
internal class GraphicButton : Button
{
    public Image normalImage;
    public Image disabledImage;

    public GraphicButton()
    {
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = 0;
    }

    /// <summary>The images come from bitmap resources hbitmapU and hbitmapDisabled.</summary>
    public unsafe void loadImages(ImageFetcher imageFetcher, ScreenTemplateItem* sti)
    {
        normalImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapU);
        disabledImage = imageFetcher.getImageFromBitmapResource(sti->hbitmapDisabled);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Image image = Enabled || disabledImage == null ? normalImage : disabledImage;
        if (image != null)
        {
            e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
        }
    }
}

/// <summary>A button drawn from images, with text inside its margins.</summary>
internal class GraphicTextButton : Control, IButtonControl
{
    private bool isDefault;
    public DialogResult DialogResult { get; set; }
    public int marginLeft;
    public int marginRight;
    public int marginTop;
    public int marginBottom;
    public Image disabledImage;
    public Image normalImage;
    public Image hoverImage;
    public Image pressedImage;
    public Image defaultImage;
    public Image defaultPressedImage;
    public Image defaultHoverImage;
    private bool hover;
    private bool pressed;

    /// <summary>The window tells its default button so, which then shows its default images.</summary>
    public void NotifyDefault(bool value)
    {
        isDefault = value;
        Invalidate();
    }

    public void PerformClick()
    {
        OnClick(EventArgs.Empty);
    }

    /// <summary>The image for the button's state: disabled, pressed, hover or plain, in the default
    /// button's variants while it is the default; the normal image where a state has none.</summary>
    public override Image BackgroundImage
    {
        get
        {
            Image image = !Enabled ? disabledImage
                : pressed ? (isDefault ? defaultPressedImage : pressedImage)
                : hover ? (isDefault ? defaultHoverImage : hoverImage)
                : isDefault ? defaultImage : null;
            return image ?? normalImage;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Image image = BackgroundImage;
        if (image != null)
        {
            e.Graphics.DrawImage(image, ClientRectangle);
        }
        Rectangle inside = new Rectangle(marginLeft, marginTop, Width - marginLeft - marginRight, Height - marginTop - marginBottom);
        TextRenderer.DrawText(e.Graphics, Text, Font, inside, ForeColor,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
    }

    protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
    protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }
    protected override void OnMouseDown(MouseEventArgs e) { pressed = true; Invalidate(); base.OnMouseDown(e); }
    protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }
    protected override void OnTextChanged(EventArgs e) { Invalidate(); base.OnTextChanged(e); }
}

