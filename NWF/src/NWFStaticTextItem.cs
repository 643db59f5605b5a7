using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Static screens are used to display messages.
/// </summary>
internal partial class NWFStaticTextItem : NWFViewItem
{
    private Label control;
    private String text;

    public unsafe NWFStaticTextItem(NWFView* view, ScreenTemplateItem* sti)
        : base(view, sti)
    {
        Boolean constructed = false;
        try
        {
            // Text controls themselves don't have a background drawn.  This is important because a static text item might
            // cover many other parent controls on the screen, and those might be involved in dynamic drawing of their own.
            if ((sti->flags & (Int32)ScreenItemFlag.screenItemTextEllipsification) != 0)
            {
                this.control = new AutoEllipsisLabel();
            }
            else if (needsTransparentBackground(sti))
            {
                this.control = new TransparentLabel();
            }
            else
            {
                this.control = new NoPaddingLabel();
            }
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
         container.getControlRect(control, box);
    }

    /// <summary>
    /// The measured text width is doubled so the preferred-size query is not held back by the
    /// width. For example, text measured 80 wide gives a constraint width of 160.
    /// </summary>
    public override int measureWidth()
    {
        // measureWidth must come after setText. With no text set, MeasureString gets null.
        Graphics graphics = control.CreateGraphics();

        // Workaround for fixing width calculations that may be too difficult...
        Size constraintSize = graphics.MeasureString(text, control.Font).ToSize();
        constraintSize.Width <<= 1;

        Size preferredSize = control.GetPreferredSize(constraintSize);
        if (graphics != null)
        {
            graphics.Dispose();
        }
        return preferredSize.Width;
    }

    public override unsafe void setText(std.wstring *text)
    {
        String t = StringConverter.convert(text);
        this.text = t;
        // Lone carriage returns become CRLF so the label breaks lines; CRLF stays as it is.
        t = t.Replace("\r\n", "\r").Replace("\r", "\r\n");
        this.text = t;
        control.Text = t;
        control.Invalidate();
    }

    public override unsafe void setScreenField(std.wstring *field)
    {
        this.setText(field);
    }

    public override Control getControl()
    {
        return control;
    }
}
