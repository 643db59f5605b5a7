using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The NWFView members and the view builder steps that Module1 calls: construction, the item
/// tables, window creation and the item factory.
/// </summary>
internal partial class Module1
{
  /// <summary>
  /// Constructs a view on its 60-byte block: the GCHandle slots, the two item tables, and the null
  /// item, which is also the current item until one is entered.
  /// </summary>
  internal unsafe static NWFView* NWFViewConstruct(NWFView* view)
  {
    for (int i = 0; i < 15; i++)
    {
      ((int*)view)[i] = 0;
    }
    AllocateFormRoot((FormRoot*)((byte*)view + 16));
    AllocateItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20));
    AllocateItemsByNameRoot((ItemsByNameRoot*)((byte*)view + 24));
    AllocateItemRoot((ItemRoot*)((byte*)view + 28));
    AllocateItemRoot((ItemRoot*)((byte*)view + 32));
    AssignItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20), new Dictionary<int, NWFViewItem>());
    AssignItemsByNameRoot((ItemsByNameRoot*)((byte*)view + 24), new Dictionary<string, NWFViewItem>());
    AssignItemRoot((ItemRoot*)((byte*)view + 28), new NWFNullItem(view, null));
    AssignItemRoot((ItemRoot*)((byte*)view + 32), (ItemRoot*)((byte*)view + 28));
    return view;
  }

  internal unsafe static void NWFViewSetCurrentItem(NWFView* view, NWFViewItem item)
  {
    AssignItemRoot((ItemRoot*)((byte*)view + 32), item);
  }

  /// <summary>Empties both item tables; the null item becomes the current item again.</summary>
  internal unsafe static void NWFViewClearItems(NWFView* view)
  {
    GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).Clear();
    GetItemsByNameRoot((ItemsByNameRoot*)((byte*)view + 24)).Clear();
    AssignItemRoot((ItemRoot*)((byte*)view + 32), (ItemRoot*)((byte*)view + 28));
  }

  /// <summary>Adds an item under the next id, its creation index, and under its template name.</summary>
  internal unsafe static void NWFViewAddItem(NWFView* view, NWFViewItem item)
  {
    Dictionary<int, NWFViewItem> items = GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20));
    item.setItemID(items.Count);
    items.Add(items.Count, item);
    GetItemsByNameRoot((ItemsByNameRoot*)((byte*)view + 24))[StringConverter.convert(&item.getScreenTemplateItem()->name)] = item;
  }

  internal unsafe static void ViewSetWindow(View* view, int hwnd)
  {
    view->hwnd = hwnd;
  }

  /// <summary>
  /// Creates the view's window by the template's kind, then titles and sizes it. A window without
  /// a caption bar keeps its empty title unless the template gives one.
  /// </summary>
  internal unsafe static void NWFViewBuilderCreateForm(NWFViewBuilder* builder, NWFView* view, ScreenTemplate* st)
  {
    NWFViewSetScreenTemplate(view, st);
    NWFMainForm form;
    switch (st->kind)
    {
      case 1:
        form = new NWFDialogForm(view);
        break;
      case 2:
        form = new NWFDialogFormWithoutCaptionBar(view);
        break;
      default:
        form = new NWFMainForm(view);
        break;
    }
    NWFViewSetForm(view, form);
    if (st->title._Mysize != 0)
    {
      NWFViewSetTitle(view, &st->title);
    }
    if (st->width > 0 && st->height > 0)
    {
      tagRECT bounds = new tagRECT();
      bounds.right = st->width;
      bounds.bottom = st->height;
      NWFViewSetWindowRect(view, &bounds);
    }
  }

  /// <summary>Takes down the items a view already holds before it is built again.</summary>
  internal unsafe static void NWFViewBuilderDestroyItems(NWFViewBuilder* builder, NWFView* view)
  {
    foreach (NWFViewItem item in GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).Values)
    {
      item.removeFromContainer();
      item.shutdownControl();
      item.Dispose();
    }
  }

  /// <summary>
  /// Puts an item into its container: the smallest pane or picture item whose template rectangle
  /// holds the item's top-left corner (the item may run past its bottom or right edge), otherwise
  /// the window.
  /// </summary>
  internal unsafe static void NWFViewBuilderPlaceItem(NWFViewBuilder* builder, NWFView* view, ScreenTemplateItem* sti, NWFViewItem item)
  {
    ControlContainer container = NWFViewGetForm(view);
    int smallestArea = int.MaxValue;
    foreach (NWFViewItem candidate in GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).Values)
    {
      ScreenTemplateItem* outer = candidate.getScreenTemplateItem();
      if (candidate != item && candidate is ControlContainer && holds(&outer->rect, &sti->rect))
      {
        int area = (outer->rect.right - outer->rect.left) * (outer->rect.bottom - outer->rect.top);
        if (area < smallestArea)
        {
          smallestArea = area;
          container = (ControlContainer)candidate;
        }
      }
    }
    item.addToContainer(container);
  }

  private unsafe static bool holds(tagRECT* outer, tagRECT* inner)
  {
    return outer->left <= inner->left && outer->top <= inner->top && outer->right > inner->left
      && outer->bottom > inner->top;
  }

  /// <summary>After layout: group boxes go behind the items drawn over them (but stay over the
  /// window's background panel), and focus goes to the initial item.</summary>
  internal unsafe static void NWFViewBuilderFinishView(NWFViewBuilder* builder, NWFView* view)
  {
    SendGroupBoxesToBack(NWFViewGetForm(view).Controls);
    NWFViewGetForm(view).getTopPanel().SendToBack();
    NWFViewSetInitialFocus(view);
  }

  /// <summary>
  /// The item factory: one item class per template type code. The item gets its id, its creation
  /// index, at once, so it is known by that id while it initialises.
  /// </summary>
  internal unsafe static NWFViewItem NWFViewBuilderCreateItem(NWFViewBuilder* builder, NWFView* view, ScreenTemplateItem* sti)
  {
    NWFViewItem item = createItem(view, sti);
    item.setItemID(GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).Count);
    return item;
  }

  private unsafe static NWFViewItem createItem(NWFView* view, ScreenTemplateItem* sti)
  {
    switch ((EScreenItemType)sti->type)
    {
      case EScreenItemType.NWFNULLITEM_TYPE: return new NWFNullItem(view, sti);
      case EScreenItemType.NWFGRAPHICBUTTONITEM_TYPE: return new NWFGraphicButtonItem(view, sti);
      case EScreenItemType.NWFSTATICTEXTITEM_TYPE: return new NWFStaticTextItem(view, sti);
      case EScreenItemType.NWFGROUPBOXITEM_TYPE: return new NWFGroupBoxItem(view, sti);
      case EScreenItemType.NWFCHECKBOXITEM_TYPE: return new NWFCheckBoxItem(view, sti);
      case EScreenItemType.NWFRADIOBUTTONITEM_TYPE: return new NWFRadioButtonItem(view, sti);
      case EScreenItemType.NWFICONITEM_TYPE: return new NWFIconItem(view, sti);
      case EScreenItemType.NWFPICTITEM_TYPE: return new NWFPictItem(view, sti);
      case EScreenItemType.NWFLISTITEM_TYPE: return new NWFListItem(view, sti);
      case EScreenItemType.NWFEDITITEM_TYPE: return new NWFEditItem(view, sti);
      case EScreenItemType.NWFEDITWITHSPELLCHECKITEM_TYPE: return new NWFEditWithSpellcheckItem(view, sti);
      case EScreenItemType.NWFCOMBOBOXITEM_TYPE: return new NWFComboBoxItem(view, sti);
      case EScreenItemType.NWFPOPUPMENUITEM_TYPE: return new NWFPopupMenuItem(view, sti);
      case EScreenItemType.NWFGRAPHICTEXTBUTTONITEM_TYPE: return new NWFGraphicTextButtonItem(view, sti);
      case EScreenItemType.NWFCHECKLISTITEM_TYPE: return new NWFChecklistItem(view, sti);
      case EScreenItemType.NWFADDRESSWIDGETITEM_TYPE: return new NWFAddressWidgetItem(view, sti);
      case EScreenItemType.NWFDOCCHOICESITEM_TYPE: return new NWFDocChoicesItem(view, sti);
      case EScreenItemType.NWFNAMESWIDGETITEM_TYPE: return new NWFNamesWidgetItem(view, sti);
      case EScreenItemType.NWFSELECTLISTITEM_TYPE: return new NWFSelectListItem(view, sti);
      case EScreenItemType.NWFADDLISTITEM_TYPE: return new NWFAddListItem(view, sti);
      case EScreenItemType.NWFMYDOCSLISTITEM_TYPE: return new NWFMyDocsListItem(view, sti);
      case EScreenItemType.NWFDATEWIDGETITEM_TYPE: return new NWFDateWidgetItem(view, sti);
      case EScreenItemType.NWFFRACTIONLISTITEM_TYPE: return new NWFFractionListItem(view, sti);
      case EScreenItemType.NWFJPEGITEM_TYPE: return new NWFJpegItem(view, sti);
      case EScreenItemType.NWFPNGITEM_TYPE: return new NWFPngItem(view, sti);
      case EScreenItemType.NWFPROGRESSBARITEM_TYPE: return new NWFProgressBarItem(view, sti);
      case EScreenItemType.NWFSIMPLELINEITEM_TYPE: return new NWFSimpleLineItem(view, sti);
      case EScreenItemType.NWFPANEITEM_TYPE: return new NWFPaneItem(view, sti);
      case EScreenItemType.NWFSCROLLINGPANEITEM_TYPE: return new NWFScrollingPaneItem(view, sti);
      case EScreenItemType.NWFGUIDEBOOKITEM_TYPE: return new NWFGuidebookItem(view, sti);
      case EScreenItemType.NWFPAIGEITEM_TYPE: return new NWFPaigeItem(view, sti);
      case EScreenItemType.NWFPAIGETEXTITEM_TYPE: return new NWFPaigeTextItem(view, sti);
      case EScreenItemType.NWFPDFITEM_TYPE: return new NWFPDFItem(view, sti);
    }
    throw new ArgumentException("unknown item type " + sti->type);
  }

  private static int programFontAndColorChoices;

  /// <summary>The program's list font and colour: the default font, on white.</summary>
  internal unsafe static ProgramFontAndColorChoices* getProgramFontAndColorChoices()
  {
    if (programFontAndColorChoices == 0)
    {
      ProgramFontAndColorChoices* choices = (ProgramFontAndColorChoices*)@new((uint)sizeof(ProgramFontAndColorChoices));
      Font font = Control.DefaultFont;
      StringConverter.assign(&choices->listFontName, font.Name);
      choices->listFontSize = font.SizeInPoints;
      choices->listFontStyle = (int)font.Style;
      choices->listBackgroundColor = 0x00FFFFFF;
      programFontAndColorChoices = (int)choices;
    }
    return (ProgramFontAndColorChoices*)programFontAndColorChoices;
  }
}
