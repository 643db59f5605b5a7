using System;
using System.Runtime.InteropServices;

// The native side's types, laid out as the x86 code reads them. Every object whose address is kept
// in a 32-bit slot lives in the low native heap (stubs/LowHeap.cs), never in managed memory.

[StructLayout(LayoutKind.Sequential)]
internal struct tagRECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}

internal struct HWND__
{
    public int unused;
}

/// <summary>
/// Base of every native view: +4 holds the window handle that ViewSetWindow records.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct View
{
    [FieldOffset(4)] public int hwnd;
}

/// <summary>
/// 60 bytes: the View base, +8 the ScreenTemplate, +16 form, +20 items by id, +24 items by name,
/// +28 null item, +32 current item (GCHandles kept in 32-bit slots).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 60)]
internal unsafe struct NWFView
{
    [FieldOffset(0)] public View view;
    [FieldOffset(8)] public int screenTemplate;

    public NWFViewItem getSelectedItem()
    {
        fixed (NWFView* self = &this)
        {
            return Module1.NWFViewGetCurrentItem(self);
        }
    }

    public System.Windows.Forms.ToolTip getToolTipProvider()
    {
        fixed (NWFView* self = &this)
        {
            return Module1.NWFViewGetForm(self).getToolTipProvider();
        }
    }

    public void nwfViewfieldEnterPressed()
    {
        fixed (NWFView* self = &this)
        {
            NWFMapFromCDefinitions.notify(self, "enter-pressed", getSelectedItem().getItemID(), null);
        }
    }
}

/// <summary>GCHandle slots: the current or null item, items by name, items by id, the form.</summary>
internal struct ItemRoot { public int handle; }
internal struct ItemsByNameRoot { public int handle; }
internal struct ItemsByIdRoot { public int handle; }
internal struct FormRoot { public int handle; }

/// <summary>The builder holds no state (1 byte, freed with size 1).</summary>
internal struct NWFViewBuilder
{
    public byte unused;
}

/// <summary>
/// +4 the builder, +8 the stack of open views (vector of View*), +20 a flag, +24 a size percent.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct NWFViewManager
{
    [FieldOffset(4)] public int builder;
    [FieldOffset(8)] public std.view_vector views;
    [FieldOffset(20)] public bool flag;
    [FieldOffset(24)] public int percentOfNormal;
}

/// <summary>
/// A window's template: its kind (0 main window, 1 dialog, 2 dialog without caption bar), title
/// and client size, then the item count at +204 and the item vector at +208.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 220)]
internal struct ScreenTemplate
{
    [FieldOffset(0)] public int kind;
    [FieldOffset(4)] public std.wstring title;
    [FieldOffset(28)] public int width;
    [FieldOffset(32)] public int height;
    [FieldOffset(204)] public short itemCount;
    [FieldOffset(208)] public std.template_item_vector items;
}

/// <summary>A field reference: the font a list field is shown in and how its lines are appended.</summary>
[StructLayout(LayoutKind.Explicit, Size = 36)]
internal struct ScreenFieldInfo
{
    [FieldOffset(0)] public std.wstring fontName;
    [FieldOffset(24)] public float fontPointSize;
    [FieldOffset(28)] public int fontSpecifiers;
    [FieldOffset(32)] public uint appendType;
}

[StructLayout(LayoutKind.Explicit, Size = 36)]
internal struct ScreenFieldReference
{
    [FieldOffset(0)] public ScreenFieldInfo field;
}

/// <summary>
/// One item of a screen template, 1452 bytes, with the rectangle at +0. The native layout fixes
/// +1270 (progress maximum), +1344..+1376 (font, size, style, text colour) and +1444/+1448 (line
/// thickness and colour).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 1452)]
internal struct ScreenTemplateItem
{
    [FieldOffset(0)] public tagRECT rect;
    [FieldOffset(16)] public std.wstring name;
    [FieldOffset(40)] public std.wstring urlLink;
    [FieldOffset(64)] public std.wstring toolTip;
    [FieldOffset(88)] public int flags;
    [FieldOffset(92)] public int type;
    [FieldOffset(96)] public std.wstring content;
    [FieldOffset(120)] public int marginL;
    [FieldOffset(124)] public int marginR;
    [FieldOffset(128)] public int marginTop;
    [FieldOffset(132)] public int marginBot;
    [FieldOffset(136)] public int imageType;
    [FieldOffset(140)] public int hbitmapDisabled;
    [FieldOffset(144)] public int hbitmapU;
    [FieldOffset(148)] public int hbitmapH;
    [FieldOffset(152)] public int hbitmapP;
    [FieldOffset(156)] public int hbitmapD;
    [FieldOffset(160)] public int hbitmapDP;
    [FieldOffset(164)] public int hbitmapDH;
    [FieldOffset(168)] public int idPngDisabled;
    [FieldOffset(172)] public int idPngU;
    [FieldOffset(176)] public int idPngH;
    [FieldOffset(180)] public int idPngP;
    [FieldOffset(184)] public int idPngD;
    [FieldOffset(188)] public int idPngDP;
    [FieldOffset(192)] public int idPngDH;
    [FieldOffset(196)] public std.wstring mText;
    [FieldOffset(220)] public std.wstring mFont;
    [FieldOffset(244)] public float mFontSizeWithoutMod;
    [FieldOffset(248)] public int mFontModifiers;
    [FieldOffset(252)] public bool mChecked;
    [FieldOffset(256)] public std.wstring mGroup;
    [FieldOffset(280)] public int mIconId;
    [FieldOffset(284)] public int mJpegId;
    [FieldOffset(288)] public int mJpegFormat;
    [FieldOffset(292)] public int mBitmapId;
    [FieldOffset(296)] public int mBitmapFormat;
    [FieldOffset(300)] public std.wstring mPngFile;
    [FieldOffset(324)] public int mPngId;
    [FieldOffset(328)] public int mPngFormat;
    [FieldOffset(332)] public int mFlags;
    [FieldOffset(336)] public std.wstring itemData;
    [FieldOffset(360)] public int numLines;
    [FieldOffset(364)] public int entryType;
    [FieldOffset(368)] public std.wstring fontName;
    [FieldOffset(392)] public float fontPointSize;
    [FieldOffset(396)] public int fontSpecifiers;
    [FieldOffset(400)] public ScreenFieldReference legacyPrompt;
    [FieldOffset(436)] public ScreenFieldReference popupUserEntryList;
    [FieldOffset(472)] public ScreenFieldReference legacyDisplayList;
    [FieldOffset(508)] public std.wstring dropList_fontName;
    [FieldOffset(532)] public float dropList_fontPointSize;
    [FieldOffset(536)] public int dropList_fontSpecifiers;
    [FieldOffset(540)] public std.wstring noSelectionString;
    [FieldOffset(564)] public int data2;
    [FieldOffset(568)] public int multiple_selection;
    [FieldOffset(572)] public int begin_nav;
    [FieldOffset(576)] public int end_nav;
    [FieldOffset(1270)] public short progressMax;
    [FieldOffset(1344)] public std.wstring font;
    [FieldOffset(1368)] public float fontSize;
    [FieldOffset(1372)] public short fontStyle;
    [FieldOffset(1376)] public int colorTextFG;
    [FieldOffset(1444)] public int lineThickness;
    [FieldOffset(1448)] public int lineColor;
}

/// <summary>A list cell: the row (line and cellRow are the same datum) and the column.</summary>
[StructLayout(LayoutKind.Explicit, Size = 4)]
internal struct Cell
{
    [FieldOffset(0)] public short line;
    [FieldOffset(0)] public short cellRow;
    [FieldOffset(2)] public short column;
}

internal struct ScreenBehavior
{
    public int unused;
}

internal struct TabContentSource
{
    public int unused;
}

/// <summary>One guidebook topic, 80 bytes: its name and its PML content.</summary>
[StructLayout(LayoutKind.Explicit, Size = 80)]
internal struct GuidebookTabControlCreationInfo
{
    [FieldOffset(0)] public std.wstring name;
    [FieldOffset(24)] public std.wstring content;
}

/// <summary>The program's list font (+544 name, +568 size, +572 style) and colour (+808).</summary>
[StructLayout(LayoutKind.Explicit, Size = 812)]
internal struct ProgramFontAndColorChoices
{
    [FieldOffset(544)] public std.wstring listFontName;
    [FieldOffset(568)] public float listFontSize;
    [FieldOffset(572)] public int listFontStyle;
    [FieldOffset(808)] public int listBackgroundColor;
}

/// <summary>Flag bits of ScreenTemplateItem.flags; the raw bits 32, 256, 4096, 131072 and 262144 are
/// read by number elsewhere.</summary>
internal enum ScreenItemFlag
{
    screenItemHidden = 1,
    screenItemDisabled = 2,
    screenItemDoubleClick = 4,
    screenItemTextEllipsification = 8,
    screenItemSelectable = 16,
}

/// <summary>Item type codes (ScreenTemplateItem.type), one per item class; see
/// Module1.NWFViewBuilderCreateItem.</summary>
internal enum EScreenItemType
{
    NWFNULLITEM_TYPE = 0,
    NWFGRAPHICBUTTONITEM_TYPE = 1,
    NWFSTATICTEXTITEM_TYPE = 2,
    NWFGROUPBOXITEM_TYPE = 3,
    NWFCHECKBOXITEM_TYPE = 4,
    NWFRADIOBUTTONITEM_TYPE = 5,
    NWFICONITEM_TYPE = 6,
    NWFPICTITEM_TYPE = 7,
    NWFLISTITEM_TYPE = 8,
    NWFEDITITEM_TYPE = 9,
    NWFEDITWITHSPELLCHECKITEM_TYPE = 10,
    NWFCOMBOBOXITEM_TYPE = 11,
    NWFPOPUPMENUITEM_TYPE = 12,
    NWFGRAPHICTEXTBUTTONITEM_TYPE = 13,
    NWFCHECKLISTITEM_TYPE = 14,
    NWFADDRESSWIDGETITEM_TYPE = 15,
    NWFDOCCHOICESITEM_TYPE = 16,
    NWFNAMESWIDGETITEM_TYPE = 17,
    NWFSELECTLISTITEM_TYPE = 18,
    NWFADDLISTITEM_TYPE = 19,
    NWFMYDOCSLISTITEM_TYPE = 20,
    NWFDATEWIDGETITEM_TYPE = 21,
    NWFFRACTIONLISTITEM_TYPE = 22,
    NWFJPEGITEM_TYPE = 24,
    NWFPNGITEM_TYPE = 25,
    NWFPROGRESSBARITEM_TYPE = 26,
    NWFSIMPLELINEITEM_TYPE = 27,
    NWFPANEITEM_TYPE = 28,
    NWFSCROLLINGPANEITEM_TYPE = 29,
    NWFGUIDEBOOKITEM_TYPE = 30,
    NWFPAIGEITEM_TYPE = 31,
    NWFPAIGETEXTITEM_TYPE = 32,
    NWFPDFITEM_TYPE = 33,
}

internal enum EGraphicTextButtonBitmapType
{
    GRAPHIC_TEXT_BUTTON_BITMAP_TYPE_BITMAP = 0,
    GRAPHIC_TEXT_BUTTON_BITMAP_TYPE_PNG = 1,
}

/// <summary>An item's rectangle as the item keeps it.</summary>
internal struct NWFViewRect
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}
