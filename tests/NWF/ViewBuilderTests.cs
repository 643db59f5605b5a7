/*
 * Checks that a screen template becomes a window with one control per item, and that the Module1
 * view calls reach that window: ids, types, flags, focus, geometry, running modelessly and
 * modally, and dirty flags. Most tests build through Screen; the last ones allocate an
 * NWFViewManager by hand with calloc and drive creation and its view stack directly.
 */
using System;
using System.Windows.Forms;
using Xunit;

/// <summary>The view manager and builder (NWFViewManager*, NWFViewBuilder*) and the view calls of
/// Module1.</summary>
public unsafe class ViewBuilderTests
{
    /// <summary>
    /// Item 0 is an edit item with entryType 3; item 1 is a check box carrying flag 131072, which
    /// the focus test relies on.
    /// </summary>
    private static Screen twoItems()
    {
        return new Screen(
            "window kind=0 title=\"Built\" width=300 height=200",
            "item type=NWFEDITITEM_TYPE name=first rect=10,10,200,30 itemData=hello entryType=3",
            "item type=4 name=check rect=10,40,200,60 mText=Check flags=131072");
    }

    [Fact]
    public void BuildsEveryItemOfTheTemplateIntoItsWindow()
    {
        using (Screen s = twoItems())
        {
            Assert.Equal(2, Module1.NWFViewGetItemCount(s.view));
            Assert.IsType<NWFEditItem>(s.item(0));
            Assert.IsType<NWFCheckBoxItem>(s.item(1));
            // Each item's control is parented directly to the form.
            Assert.Same(s.form, s.item(1).getControl().Parent);
            tagRECT r;
            Module1.NWFViewGetItemRect(s.view, 1, &r);
            // The item rectangle is the one given in the screen file.
            Assert.Equal(new[] { 10, 40, 200, 60 }, new[] { r.left, r.top, r.right, r.bottom });
            Assert.Equal("Built", s.form.Text);
            Assert.NotNull(s.form.getMenu());
        }
    }

    [Fact]
    public void IdsAreCreationIndexesAndUnknownIdsFallBackToTheNullItem()
    {
        using (Screen s = twoItems())
        {
            std.wstring* name = (std.wstring*)Module1.@new((uint)sizeof(std.wstring));
            StringConverter.assign(name, "check");
            // Ids are creation indexes: "check" is the second item line, so its id is 1; an
            // unknown name gives -1.
            Assert.Equal(1, Module1.NWFViewGetItemId(s.view, name));
            StringConverter.assign(name, "nothing");
            Assert.Equal(-1, Module1.NWFViewGetItemId(s.view, name));
            // An out-of-range id yields the null item rather than an exception, and its type reads
            // as -1.
            Assert.IsType<NWFNullItem>(s.item(7));
            Assert.Equal(-1, Module1.NWFViewGetItemType(s.view, 7));
            // The constant name NWFEDITITEM_TYPE resolved to type 9.
            Assert.Equal(9, Module1.NWFViewGetItemType(s.view, 0));
            Assert.Equal(3, Module1.NWFViewGetItemEntryType(s.view, 0));
            Assert.Equal(131072u, Module1.NWFViewGetItemFlags(s.view, 1));
            Assert.True(Module1.NWFViewGetItemTemplate(s.view, 1) == s.item(1).getScreenTemplateItem());
        }
    }

    [Fact]
    public void GroupBoxesGoBehindTheirItemsButOverTheBackground()
    {
        using (Screen s = new Screen(
            "window kind=0 width=300 height=200",
            "item type=4 name=inner rect=30,40,130,60 mText=In",
            "item type=3 name=group rect=20,20,220,180 mText=Group"))
        {
            Control.ControlCollection controls = s.form.Controls;
            int group = controls.GetChildIndex(s.item(1).getControl());
            // A lower child index is nearer the front in Windows Forms, so the item sits in front
            // of its group and the group in front of the top panel, although the group line came
            // second.
            Assert.True(controls.GetChildIndex(s.item(0).getControl()) < group);
            Assert.True(group < controls.GetChildIndex(s.form.getTopPanel()));
        }
    }

    [Fact]
    public void UnknownItemTypeIsRefusedByTheFactory()
    {
        // calloc zeroes every other field; type 23 has no item class.
        ScreenTemplateItem* sti = (ScreenTemplateItem*)Module1.calloc(1, (uint)sizeof(ScreenTemplateItem));
        sti->type = 23;
        Assert.Throws<ArgumentException>(() => Module1.NWFViewBuilderCreateItem(null, null, sti));
    }

    [Fact]
    public void TemplateCountBeyondItsItemsStopsTheBuildWithOutOfRange()
    {
        Program.ScreenFile screen = Program.ScreenFile.read(new[] { "window kind=1", "item type=4 name=a rect=0,0,10,10" });
        ScreenTemplate* st = screen.template;
        // The template now claims two items but its list holds one, so the build runs past the
        // end.
        st->itemCount = 2;
        NWFViewManager* manager = (NWFViewManager*)Module1.calloc(1, (uint)sizeof(NWFViewManager));
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.NWFViewManagerCreateView(manager, st, null));
    }

    [Fact]
    public void InitialFocusPrefersFlag4096ThenFlag131072()
    {
        using (Screen s = twoItems())
        {
            // Neither item has flag 4096, so the check box with 131072 gets the focus; as no edit
            // item is current, the edit id is -1.
            Assert.Same(s.item(1), Module1.NWFViewGetCurrentItem(s.view));
            Assert.Same(s.item(1).getControl(), s.form.ActiveControl);
            Assert.Equal(-1, Module1.NWFViewGetCurrentEditItemId(s.view));
            // Giving item 0 flag 4096 and reapplying moves the focus to it, since 4096 outranks
            // 131072.
            s.item(0).getScreenTemplateItem()->flags = 4096;
            Module1.NWFViewSetInitialFocus(s.view);
            Assert.Equal(0, Module1.NWFViewGetCurrentEditItemId(s.view));
            Module1.NWFViewClearFocus(s.view);
            // Clearing the focus parks it on the form's dedicated no-focus control.
            Assert.Same(s.form.getNoFocusControl(), s.form.ActiveControl);
        }
    }

    [Fact]
    public void ViewCallsReachTheWindow()
    {
        using (Screen s = twoItems())
        {
            Module1.NWFViewShow(s.view, true);
            Assert.True(s.form.Visible);
            Module1.NWFViewEnable(s.view, false);
            Assert.False(s.form.Enabled);
            std.wstring* title = (std.wstring*)Module1.@new((uint)sizeof(std.wstring));
            StringConverter.assign(title, "Renamed");
            Module1.NWFViewSetTitle(s.view, title);
            Assert.Equal("Renamed", s.form.Text);
            // left and top stay 0, so the window rectangle is 320 by 240.
            tagRECT r = new tagRECT { right = 320, bottom = 240 };
            Module1.NWFViewSetWindowRect(s.view, &r);
            tagRECT back;
            Module1.NWFViewGetWindowRect(s.view, &back);
            Assert.Equal(new[] { 0, 0, 320, 240 }, new[] { back.left, back.top, back.right, back.bottom });
            tagRECT moved = new tagRECT { left = 5, top = 70, right = 105, bottom = 90 };
            Module1.NWFViewMoveItem(s.view, 1, &moved);
            // The measured width is still the template's 190 (10 to 200), while the true
            // dimensions report the moved rectangle.
            Assert.Equal(190, Module1.NWFViewMeasureItemWidth(s.view, 1));
            Module1.NWFViewGetItemTrueDimensions(s.view, 1, &back);
            Assert.Equal(new[] { 5, 70, 105, 90 }, new[] { back.left, back.top, back.right, back.bottom });
            Assert.True(Module1.NWFViewMeasureItemHeight(s.view, 1, 1) > 0);
            // These calls are only expected not to throw.
            Module1.NWFViewSuspendDrawing(s.view);
            Module1.NWFViewResumeDrawing(s.view);
            Module1.NWFViewActivate(s.view);
            Module1.NWFViewFocus(s.view);
        }
    }

    [Fact]
    public void RunAndShowModalReturnWhenTheWindowCloses()
    {
        using (Screen s = twoItems())
        {
            // Closing from the first idle pass lets NWFViewRun return 0 from its message loop.
            EventHandler close = (sender, e) => Module1.NWFViewClose(s.view);
            Application.Idle += close;
            try
            {
                Assert.Equal(0, Module1.NWFViewRun(s.view));
            }
            finally
            {
                Application.Idle -= close;
            }
            Assert.EndsWith("closing -1", s.events());
        }
        // A kind 1 window closed from its own Shown event ends the modal loop.
        using (Screen s = new Screen("window kind=1 width=100 height=80"))
        {
            s.form.Shown += (sender, e) => Module1.NWFViewClose(s.view);
            Module1.NWFViewShowModal(s.view, null);
            Assert.False(s.form.Visible);
        }
    }

    [Fact]
    public void DirtyFlagsAreKeptPerItemThroughTheView()
    {
        using (Screen s = twoItems())
        {
            // The view is dirty when any item is dirty; clearing the one dirty item, or clearing
            // all, makes it clean again.
            Assert.False(Module1.NWFViewIsDirty(s.view));
            Module1.NWFViewSetItemDirty(s.view, 1);
            Assert.True(Module1.NWFViewIsItemDirty(s.view, 1));
            Assert.False(Module1.NWFViewIsItemDirty(s.view, 0));
            Assert.True(Module1.NWFViewIsDirty(s.view));
            Module1.NWFViewClearItemDirty(s.view, 1);
            Assert.False(Module1.NWFViewIsDirty(s.view));
            Module1.NWFViewSetItemDirty(s.view, 0);
            Module1.NWFViewClearAllDirty(s.view);
            Assert.False(Module1.NWFViewIsDirty(s.view));
        }
    }

    [Fact]
    public void FontCheckKnowsInstalledFamilies()
    {
        std.wstring* name = (std.wstring*)Module1.@new((uint)sizeof(std.wstring));
        StringConverter.assign(name, System.Drawing.FontFamily.GenericSansSerif.Name);
        // The font check needs no view, so null is passed.
        Assert.True(Module1.NWFViewIsFontInstalled(null, name));
        StringConverter.assign(name, "No Such Family Qx");
        Assert.False(Module1.NWFViewIsFontInstalled(null, name));
    }

    [Fact]
    public void ManagerBuildsViewsAndKeepsTheirStack()
    {
        // The manager is zeroed by calloc, then given a non-zero builder, the flag and a scale of
        // 125, which the getter reports back.
        NWFViewManager* manager = (NWFViewManager*)Module1.calloc(1, (uint)sizeof(NWFViewManager));
        manager->builder = (int)Module1.@new(1);
        manager->flag = true;
        manager->percentOfNormal = 125;
        int percent;
        Assert.True(Module1.NWFViewManagerGetPercentOfNormal(manager, &percent));
        Assert.Equal(125, percent);
        Assert.False(Module1.blg(manager, null) || Module1.blm(manager));
        Assert.True(Module1.NWFViewManagerFindOtherInstance(manager) == null);
        // A kind 2 window with no items is enough for creation.
        Program.ScreenFile screen = Program.ScreenFile.read(new[] { "window kind=2" });
        short error;
        View* first = Module1.NWFViewManagerCreateView(manager, screen.template, &error);
        View* second = Module1.NWFViewManagerCreateView(manager, screen.template, &error);
        // Creating views does not push them, so the stack is still empty.
        Assert.True(Module1.ViewVectorEmpty(&manager->views));
        for (int i = 0; i < 5; i++)
        {
            // The vector stores the View* values read through these addresses: first, second,
            // first, second, first.
            Module1.ViewVectorPushBack(&manager->views, i % 2 == 0 ? &first : &second);
        }
        Assert.Equal((int)first, *(int*)Module1.ViewVectorBack(&manager->views));
        Module1.ViewVectorPopBack(&manager->views);
        // After one vector pop leaves four entries, NWFViewManagerPopView removes the next,
        // leaving first, second, first.
        Module1.NWFViewManagerPopView(manager);
        Assert.Equal((int)first, *(int*)Module1.ViewVectorBack(&manager->views));
        Module1.ViewVectorPopBack(&manager->views);
        Assert.Equal((int)second, *(int*)Module1.ViewVectorBack(&manager->views));
        Assert.False(Module1.ViewVectorEmpty(&manager->views));
        // The view's stored window handle matches the form's handle.
        Assert.Equal(((View*)first)->hwnd, Module1.NWFViewGetForm((NWFView*)first).Handle.ToInt32());
        // No Screen owns these forms, so they are disposed by hand before the manager is
        // destroyed.
        Module1.NWFViewGetForm((NWFView*)first).Dispose();
        Module1.NWFViewGetForm((NWFView*)second).Dispose();
        Module1.NWFViewManagerDestroy(manager);
    }
}
