using System.Drawing;
using System.Windows.Forms;

namespace CoreCsharpControls
{
    /// <summary>
    /// One cell of a row. SelListBox.InternalAddRow fills offset, font and colour from the column
    /// settings while the matching UseDefault flag is set.
    /// </summary>
    public class RowItem
    {
        public enum Alignments { leftAlign, rightAlign }

        public RowItem()
        {
            UseDefaultOffset = true;
            UseDefaultFont = true;
            UseDefaultColor = true;
            ToolTip = "";
        }
        public Alignments Alignment { get; set; }
        public int Offset { get; set; }
        public bool UseDefaultOffset { get; set; }
        public bool UseDefaultFont { get; set; }
        public bool UseDefaultColor { get; set; }
        /// <summary>
        /// Never null: a column without a font leaves the control's default font here, since rows
        /// measure and draw with it.
        /// </summary>
        public Font Font
        {
            get { return m_font ?? Control.DefaultFont; }
            set { m_font = value; }
        }
        public Color NormalColor { get; set; }
        public Color SelectedColor { get; set; }
        public int Width { get; set; }
        public int WidthProportion { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public override string ToString()
        {
            return Text;
        }
        Font m_font;
    }

    public class ActionButtonItem : RowItem
    {
        public bool VisibleOnlyOnHover { get; set; }
        public Image NormalImage { get; set; }
        public Image HoverImage { get; set; }
        public Image ClickedImage { get; set; }
    }

    public class GraphicItem : RowItem
    {
        public Image NormalImage { get; set; }
        public Image HoverImage { get; set; }
        public Image ClickedImage { get; set; }
    }
}
