using Xunit;

public unsafe class ViewBuilderTests
{
    [Fact]
    public void BuildsEveryItemOfTheTemplateIntoItsWindow()
    {
        using (Screen s = new Screen(
            "window kind=0 title=\"Built\" width=300 height=200",
            "item type=NWFEDITITEM_TYPE name=first rect=10,10,200,30 itemData=hello",
            "item type=4 name=check rect=10,40,200,60 mText=Check"))
        {
            Assert.Equal(2, Module1.NWFViewGetItemCount(s.view));
            Assert.IsType<NWFEditItem>(s.item(0));
            Assert.IsType<NWFCheckBoxItem>(s.item(1));
            Assert.Same(s.form, s.item(1).getControl().Parent);
            tagRECT r;
            Module1.NWFViewGetItemRect(s.view, 1, &r);
            Assert.Equal(new[] { 10, 40, 200, 60 }, new[] { r.left, r.top, r.right, r.bottom });
            Assert.Equal("Built", s.form.Text);
        }
    }
}
