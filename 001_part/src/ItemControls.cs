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

/// <summary>A button drawn from its images: normal, and disabled when it is not enabled.</summary>
internal class GraphicButton : Button
{
    public Image normalImage;
    public Image disabledImage;

    public GraphicButton()
    {
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = 0;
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
}

