using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Makes the fonts the templates name. It holds no state, so the unmanaged block each item keeps
/// for it is never initialised. The style bits are those of FontStyle; an empty name or a size of
/// zero takes the default font's.
/// </summary>
internal struct FontBuilder
{
    public unsafe Font createFont(std.wstring* name, float size, int style)
    {
        string family = StringConverter.convert(name);
        return new Font(family.Length != 0 ? family : Control.DefaultFont.Name,
            size > 0 ? size : Control.DefaultFont.SizeInPoints, (FontStyle)style);
    }
}
