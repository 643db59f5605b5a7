/*
 * Tests for the document items: a type 31 item shows its PML in an inner RichTextBox, a type 32
 * item's height is measured by line count, and a type 33 item creates the PDF viewer control
 * directly on the form.
 */
using System.Windows.Forms;
using Xunit;

public unsafe class DocumentTests
{
    private const string Window = "window kind=0 title=\"Documents\" width=400 height=300";

    [Fact]
    public void PaigeItemShowsItsPmlAlsoInPrintPreview()
    {
        using (Screen s = new Screen(Window, "item type=31 name=doc rect=10,10,300,200 lines=<p>one</p>|two"))
        {
            RichTextBox box = (RichTextBox)s.item(0).getControl().Controls[0];
            // The '|' separators in lines become newlines in the box.
            Assert.Equal("<p>one</p>\ntwo", box.Text);
            std.wstring* pml = (std.wstring*)Module1.@new((uint)sizeof(std.wstring));
            StringConverter.assign(pml, "preview");
            // Passing true replaces the text and makes the box read-only.
            s.item(0).setPML(pml, true);
            Assert.Equal("preview", box.Text);
            Assert.True(box.ReadOnly);
        }
    }

    [Fact]
    public void PaigeTextItemMeasuresItsHeightByLines()
    {
        using (Screen s = new Screen(Window, "item type=32 name=text rect=10,10,300,200 lines=a|b|c|d"))
        {
            int full = Module1.NWFViewMeasureItemHeight(s.view, 0, 0);
            Assert.True(full / 4 >= s.item(0).getControl().Font.Height);
            // Four lines measure to full, so two lines are expected to take half: full / 4 * 2.
            Assert.Equal(full / 4 * 2, Module1.NWFViewMeasureItemHeight(s.view, 0, 2));
        }
    }

    [Fact]
    public void PdfItemShowsTheUnlicensedViewerAndPrintsNothing()
    {
        using (Screen s = new Screen(Window, "item type=33 name=pdf rect=10,10,300,200"))
        {
            Control viewer = s.item(0).getControl();
            Assert.IsType<PdfViewerNet.PdfViewer>(viewer);
            Assert.Same(s.form, viewer.Parent);
            Assert.Equal("Unlicensed PDF viewer", viewer.Text);
            s.item(0).printPDF();
        }
    }
}
