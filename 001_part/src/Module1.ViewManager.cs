using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
	internal static unsafe int NWFViewMeasureItemHeight(NWFView* a, int itemNum, int desiredLines)
	{
		return Module1.NWFViewGetItem(a, itemNum).measureHeight(desiredLines);
	}

	internal static unsafe int NWFViewMeasureItemWidth(NWFView* a, int itemNum)
	{
		return Module1.NWFViewGetItem(a, itemNum).measureWidth();
	}

	internal static unsafe void NWFViewGetItemTrueDimensions(NWFView* a, int itemNum, tagRECT* dimensions)
	{
		Module1.NWFViewGetItem(a, itemNum).getTrueDimensions(dimensions);
	}

	internal static unsafe int NWFViewGetItemEntryType(NWFView* a, int itemNum)
	{
		return Module1.NWFViewGetItem(a, itemNum).getEntryType();
	}

	internal static unsafe void NWFViewSpellcheck(NWFView* a)
	{
		// Spell checks every item in dictionary enumeration order. The item dictionary is reached
		// through the handle at offset 20, and the main form through offset 16.
		Dictionary<int, NWFViewItem>.Enumerator e = Module1.GetItemsByIdRoot((ItemsByIdRoot*)((byte*)a + 20)).GetEnumerator();
		while (e.MoveNext())
		{
			KeyValuePair<int, NWFViewItem> current = e.Current;
			current.Value.spellcheck();
		}
	}

	internal static unsafe void NWFViewSpellcheckItemInteractively(NWFView* a, int itemNum)
	{
		Module1.NWFViewGetItem(a, itemNum).spellcheckInteractively();
	}

	internal static unsafe int NWFViewGetCurrentEditItemId(NWFView* a)
	{
		NWFView* item = (NWFView*)((byte*)a + 32);
		// Yields the item ID only when the item at offset 32 has type 9; otherwise returns -1.
		if (Module1.DereferenceItemRoot((ItemRoot*)item).getType() == 9)
		{
			return Module1.DereferenceItemRoot((ItemRoot*)item).getItemID();
		}
		return -1;
	}

	/// <summary>
	/// Menu operations do nothing when the main form has no menu.
	/// </summary>
	internal static unsafe void NWFViewAddMenu(NWFView* a, std.wstring* menuName, int newMenuID)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			menu.addMenu(StringConverter.convert(menuName), newMenuID);
		}
	}

	internal static unsafe void NWFViewAddMenuItem(NWFView* a, int menuID, std.wstring* menuItem, int newMenuItemID)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			// An ID that is unknown, or that does not resolve to a ToolStripMenuItem, is ignored.
			ToolStripMenuItem toolStripMenuItem = menu.getItemById(menuID) as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				menu.addMenuItem(toolStripMenuItem, StringConverter.convert(menuItem), newMenuItemID);
			}
		}
	}

	internal static unsafe void NWFViewAddMenuSeparator(NWFView* a, int menuID)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			ToolStripMenuItem toolStripMenuItem = menu.getItemById(menuID) as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				menu.addSeparator(toolStripMenuItem);
			}
		}
	}

	internal static unsafe void NWFViewEnableMenu(NWFView* a, int subMenuPosition, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			menu.enableMenu(subMenuPosition, enabled);
		}
	}

	internal static unsafe void NWFViewEnableMenuItem(NWFView* a, int subMenuItem, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			menu.enableMenuItem(subMenuItem, enabled);
		}
	}

	internal static unsafe void NWFViewChangeMenuItemText(NWFView* a, int subMenuItem, std.wstring* text)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			menu.changeMenuItemText(subMenuItem, text);
		}
	}

	internal static unsafe void NWFViewCheckMenuItem(NWFView* a, int subMenuItem, [MarshalAs(UnmanagedType.U1)] bool @checked)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			menu.checkMenuItem(subMenuItem, @checked);
		}
	}

	internal static unsafe void NWFViewUpdateEditMenu(NWFView* a)
	{
		NWFMenu menu = Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).getMenu();
		if (menu != null)
		{
			menu.updateEditMenu();
		}
	}

	internal static unsafe void NWFViewShowPopupMenu(NWFView* a, std.wstring* eventPrefix, std.wstring* menuItems, int cntItems)
	{
		Module1.DereferenceFormRoot((FormRoot*)((byte*)a + 16)).showPopupMenu(eventPrefix, menuItems, cntItems);
	}

	internal static unsafe void NWFViewClearAllDirty(NWFView* a)
	{
		Dictionary<int, NWFViewItem>.Enumerator e = Module1.GetItemsByIdRoot((ItemsByIdRoot*)((byte*)a + 20)).GetEnumerator();
		while (e.MoveNext())
		{
			KeyValuePair<int, NWFViewItem> current = e.Current;
			current.Value.setDirty(false);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewIsDirty(NWFView* a)
	{
		Dictionary<int, NWFViewItem>.Enumerator e = Module1.GetItemsByIdRoot((ItemsByIdRoot*)((byte*)a + 20)).GetEnumerator();
		while (e.MoveNext())
		{
			KeyValuePair<int, NWFViewItem> current = e.Current;
			if (current.Value.isDirty())
			{
				return true;
			}
		}
		return false;
	}

	internal static unsafe void NWFViewSetItemDirty(NWFView* a, int whichItem)
	{
		Module1.NWFViewGetItem(a, whichItem).setDirty(true);
	}

	internal static unsafe void NWFViewClearItemDirty(NWFView* a, int whichItem)
	{
		Module1.NWFViewGetItem(a, whichItem).setDirty(false);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewIsItemDirty(NWFView* a, int whichItem)
	{
		return Module1.NWFViewGetItem(a, whichItem).isDirty();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewIsFontInstalled(NWFView* a, std.wstring* fontName)
	{
		string name = StringConverter.convert(fontName);
		bool result = true;
		try
		{
			// FontFamily throws ArgumentException for a name that is not installed, or (under Mono)
			// substitutes another family. Those are the only failures turned into false; any other
			// exception passes to the caller.
			using (FontFamily family = new FontFamily(name))
			using (Font font = new Font(family, 10f, FontStyle.Regular))
			{
				result = string.Equals(font.FontFamily.Name, name, StringComparison.OrdinalIgnoreCase);
			}
		}
		catch (ArgumentException)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Each ItemRoot, ItemsByNameRoot, ItemsByIdRoot and FormRoot holds a GCHandle stored as a
	/// 32-bit integer in its first four bytes, and the handle's target is the managed object. This layout assumes 32-bit pointers.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe NWFViewItem DereferenceItemRoot(ItemRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (NWFViewItem)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe NWFViewItem GetItemRoot(ItemRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (NWFViewItem)gchandle.Target;
	}

	internal static unsafe ItemRoot* AssignItemRoot(ItemRoot* a, ItemRoot* r)
	{
		NWFViewItem nwf = Module1.GetItemRoot(r);
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = nwf;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ItemRoot* AssignItemRoot(ItemRoot* a, NWFViewItem t)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return a;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so the slot no longer refers to a freed handle. Call
	/// it once per allocated handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeItemRoot(ItemRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)a = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ItemRoot* AllocateItemRoot(ItemRoot* a)
	{
		// Allocates a handle with no target; the object is attached later through Target.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)value.ToPointer();
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<string, NWFViewItem> DereferenceItemsByNameRoot(ItemsByNameRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<string, NWFViewItem>)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<string, NWFViewItem> GetItemsByNameRoot(ItemsByNameRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<string, NWFViewItem>)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ItemsByNameRoot* AssignItemsByNameRoot(ItemsByNameRoot* a, Dictionary<string, NWFViewItem> t)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return a;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeItemsByNameRoot(ItemsByNameRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)a = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ItemsByNameRoot* AllocateItemsByNameRoot(ItemsByNameRoot* a)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)value.ToPointer();
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<int, NWFViewItem> DereferenceItemsByIdRoot(ItemsByIdRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<int, NWFViewItem>)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<int, NWFViewItem> GetItemsByIdRoot(ItemsByIdRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<int, NWFViewItem>)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ItemsByIdRoot* AssignItemsByIdRoot(ItemsByIdRoot* a, Dictionary<int, NWFViewItem> t)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeItemsByIdRoot(ItemsByIdRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)a = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ItemsByIdRoot* AllocateItemsByIdRoot(ItemsByIdRoot* a)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)value.ToPointer();
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe NWFMainForm DereferenceFormRoot(FormRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (NWFMainForm)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe NWFMainForm GetFormRoot(FormRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		return (NWFMainForm)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe FormRoot* AssignFormRoot(FormRoot* a, NWFMainForm t)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeFormRoot(FormRoot* a)
	{
		IntPtr value = new IntPtr(*(int*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)a = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe FormRoot* AllocateFormRoot(FormRoot* a)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)value.ToPointer();
		return a;
	}

	internal static unsafe std.wstring* WideStringVectorAt(std.wstring_vector* a, uint _Pos)
	{
		// Element _Pos lies _Pos × 24 bytes past begin.
		return (std.wstring*)((int)(_Pos * 24u) + *(int*)a);
	}

	internal static unsafe uint WideStringSize(std.wstring* a)
	{
		return (uint)(*(int*)((byte*)a + 16));
	}

	internal static unsafe std.wstring_allocator* CopyWideStringAllocator(std.wstring_allocator* a, std.wstring_allocator* _Al)
	{
		return a;
	}

	/// <summary>
	/// Begin, last and end are set to null first, so a zero capacity returns false and leaves an
	/// empty vector. Otherwise last equals begin and end lies capacity × 24 bytes past it; a
	/// capacity of 3 puts end 72 bytes after begin.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateWideStringVector(std.wstring_vector* a, uint _Newcapacity)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		if (_Newcapacity == 0u)
		{
			return false;
		}
		// 178956970 is the largest count of 24-byte elements whose size fits in 32 bits: 178956970
		// × 24 = 4294967280.
		if (_Newcapacity > 178956970u)
		{
			Module1.ThrowVectorTooLong();
		}
		std.wstring* ptr = Module1.AllocateWideStrings((std.wstring_allocator*)a, _Newcapacity);
		*(int*)a = (int)ptr;
		*(int*)((byte*)a + 4) = (int)ptr;
		*(int*)((byte*)a + 8) = (int)((int)_Newcapacity * 24 + (byte*)ptr);
		return true;
	}

	internal static unsafe std.wstring_vector_val* ConstructWideStringVectorVal(std.wstring_vector_val* a, std.wstring_allocator* _Al)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		return a;
	}

	internal static unsafe std.wstring* WideStringVectorMove(std.wstring_vector* a, std.wstring* _First, std.wstring* _Last, std.wstring* _Dest)
	{
		return Module1.UninitializedMoveWideStrings(_First, _Last, _Dest, (std.wstring_allocator*)a);
	}

	internal static unsafe std.wstring_allocator* ForwardWideStringAllocator(std.wstring_allocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.wstring_vector_pair* ConstructWideStringVectorPair(std.wstring_vector_pair* a, std._One_then_variadic_args_t tag, std.wstring_allocator* _Val1)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		return a;
	}

	internal static unsafe std.wstring* MoveWideString(std.wstring* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The 60-byte block is freed only if NWFViewConstruct throws. On success, ownership passes to
	/// the returned view.
	/// </summary>
	internal static unsafe NWFView* NWFViewBuilderCreateView(NWFViewBuilder* a)
	{
		NWFView* ptr = (NWFView*)Module1.@new(60u);
		bool flag = false;
		NWFView* result;
		try
		{
			if (ptr != null)
			{
				result = Module1.NWFViewConstruct(ptr);
				flag = true;
				return result;
			}
			result = null;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				Module1.delete(ptr, 60u);
			}
		}
		return result;
	}

	internal static unsafe NWFView* NWFViewBuilderCreateView(NWFViewBuilder* a, ScreenTemplate* st)
	{
		NWFView* ptr = (NWFView*)Module1.@new(60u);
		bool flag = false;
		NWFView* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = Module1.NWFViewConstruct(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete(ptr, 60u);
			}
		}
		// Template items are added and laid out only after the view is constructed.
		Module1.NWFViewBuilderCreateForm(a, ptr2, st);
		Module1.NWFViewBuilderBuildView(a, ptr2, st);
		return ptr2;
	}

	/// <summary>
	/// Layout is suspended while items are created and placed, so the form is not laid out once per
	/// added control. ActiveControl is cleared before NWFViewBuilderDestroyItems touches the
	/// existing contents, and NWFViewBuilderFinishView runs only after ResumeLayout.
	/// </summary>
	internal static unsafe void NWFViewBuilderBuildView(NWFViewBuilder* a, NWFView* view, ScreenTemplate* st)
	{
		Module1.NWFViewGetForm(view).ActiveControl = null;
		Module1.NWFViewGetForm(view).SuspendLayout();
		Module1.NWFViewBuilderDestroyItems(a, view);
		Module1.NWFViewClearItems(view);
		Module1.NWFViewBuilderCreateItems(a, view, st);
		Module1.NWFViewGetForm(view).ResumeLayout();
		Module1.NWFViewBuilderFinishView(a, view);
	}

	/// <summary>
	/// Builds the view's items in three separate passes over the template's 1452-byte items. Every
	/// item is created and added before the second pass, because that pass fetches items by index
	/// through NWFViewGetItem. Positions are applied last, after each item has been through
	/// NWFViewBuilderPlaceItem.
	/// </summary>
	internal static unsafe void NWFViewBuilderCreateItems(NWFViewBuilder* a, NWFView* view, ScreenTemplate* st)
	{
		// The item count is a 16-bit value at offset 204. The item vector's begin and end pointers
		// sit at offsets 208 and 212.
		int num = (int)(*(short*)((byte*)st + 204));
		int num2 = 0;
		if (0 < num)
		{
			std.template_item_vector* ptr = (std.template_item_vector*)((byte*)st + 208);
			std.template_item_vector* ptr2 = (std.template_item_vector*)((byte*)ptr + 4);
			int num3 = 0;
			do
			{
				int num4 = *(int*)ptr;
				// Stops when the index reaches the vector's real length, so a count larger than
				// the vector is cut short. For example, a span of 2904 bytes holds two items, so a
				// count of 3 stops at index 2 after calling ThrowVectorSubscriptOutOfRange.
				if ((uint)((*(int*)ptr2 - num4) / 1452) <= (uint)num2)
				{
					Module1.ThrowVectorSubscriptOutOfRange();
					break;
				}
				ScreenTemplateItem* ptr3 = (ScreenTemplateItem*)(num3 + num4);
				NWFViewItem nwfviewItem = Module1.NWFViewBuilderCreateItem(a, view, ptr3);
				nwfviewItem.initializeControl();
				Module1.NWFViewAddItem(view, nwfviewItem);
				num2++;
				num3 += 1452;
			}
			while (num2 < num);
		}
		int num5 = 0;
		if (0 < num)
		{
			std.template_item_vector* ptr4 = (std.template_item_vector*)((byte*)st + 208);
			std.template_item_vector* ptr5 = (std.template_item_vector*)((byte*)ptr4 + 4);
			int num6 = 0;
			do
			{
				int num7 = *(int*)ptr4;
				if ((uint)((*(int*)ptr5 - num7) / 1452) <= (uint)num5)
				{
					Module1.ThrowVectorSubscriptOutOfRange();
					break;
				}
				ScreenTemplateItem* ptr6 = (ScreenTemplateItem*)(num6 + num7);
				Module1.NWFViewBuilderPlaceItem(a, view, ptr6, Module1.NWFViewGetItem(view, num5));
				num5++;
				num6 += 1452;
			}
			while (num5 < num);
		}
		int num8 = 0;
		if (0 < num)
		{
			std.template_item_vector* ptr7 = (std.template_item_vector*)((byte*)st + 208);
			std.template_item_vector* ptr8 = (std.template_item_vector*)((byte*)ptr7 + 4);
			int num9 = 0;
			do
			{
				int num10 = *(int*)ptr7;
				if ((uint)((*(int*)ptr8 - num10) / 1452) <= (uint)num8)
				{
					Module1.ThrowVectorSubscriptOutOfRange();
					break;
				}
				ScreenTemplateItem* ptr9 = (ScreenTemplateItem*)(num9 + num10);
				// The template item is passed as a tagRECT pointer, so its leading bytes are read
				// as the item's rectangle.
				Module1.NWFViewGetItem(view, num8).move((tagRECT*)ptr9);
				num8++;
				num9 += 1452;
			}
			while (num8 < num);
		}
	}

	internal static unsafe ScreenTemplateItem* TemplateItemAt(std.template_item_vector* a, uint _Pos)
	{
		int num = *(int*)a;
		// Bounds check against the vector's length, counted in 1452-byte items.
		if ((uint)((*(int*)((byte*)a + 4) - num) / 1452) <= _Pos)
		{
			Module1.ThrowVectorSubscriptOutOfRange();
		}
		return (ScreenTemplateItem*)((int)(_Pos * 1452u) + num);
	}

	internal unsafe static ScreenTemplateItem** TemplateItemsFirstPointer(std.template_item_vector_alloc* p0)
	{
		return (ScreenTemplateItem**)p0;
	}

	internal static unsafe uint TemplateItemCount(std.template_item_vector* a)
	{
		return (uint)((*(int*)((byte*)a + 4) - *(int*)a) / 1452);
	}

	internal static unsafe ScreenTemplateItem** TemplateItemsLastPointer(std.template_item_vector_alloc* p0)
	{
		return (ScreenTemplateItem**)((byte*)p0 + 4);
	}

	internal unsafe static ScreenTemplateItem** TemplateItemsFirstPointerConst(std.template_item_vector_alloc* p0)
	{
		return (ScreenTemplateItem**)p0;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsDataOf(std.template_item_vector_alloc* p0)
	{
		return (std.template_item_vector_val*)p0;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsPairSecond(std.template_item_vector_pair* p0)
	{
		return (std.template_item_vector_val*)p0;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsDataOfConst(std.template_item_vector_alloc* p0)
	{
		return (std.template_item_vector_val*)p0;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsPairSecondConst(std.template_item_vector_pair* p0)
	{
		return (std.template_item_vector_val*)p0;
	}

	internal static unsafe void NWFViewManagerDestroy(NWFViewManager* a)
	{
		Module1.delete((void*)(*(int*)((byte*)a + 4)), 1u);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool blg(NWFViewManager* a, HWND__* hwnd)
	{
		return false;
	}

	internal static unsafe void NWFViewManagerPopView(NWFViewManager* a)
	{
		*(int*)((byte*)a + 12) = *(int*)((byte*)a + 12) + -4;
	}

	internal static unsafe View* NWFViewManagerCreateView(NWFViewManager* a, ScreenTemplate* scrTemplate, short* rError)
	{
		return (View*)Module1.NWFViewBuilderCreateView((NWFViewBuilder*)(*(int*)((byte*)a + 4)), scrTemplate);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewManagerGetPercentOfNormal(NWFViewManager* a, int* rPercentOfNormal)
	{
		*rPercentOfNormal = *(int*)((byte*)a + 24);
		// Writes the percentage stored at offset 24 and returns whether the flag byte at offset 20
		// is set.
		return *((byte*)a + 20) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool blm(NWFViewManager* a)
	{
		return false;
	}

	/// <summary>
	/// Looks for another process with the same name whose executable path matches, ignoring case.
	/// The current process is skipped, and the last match found wins.
	/// </summary>
	internal static unsafe HWND__* NWFViewManagerFindOtherInstance(NWFViewManager* a)
	{
		Process currentProcess = Process.GetCurrentProcess();
		Process process = null;
		Process[] processesByName = Process.GetProcessesByName(currentProcess.ProcessName);
		int num = 0;
		if (0 < processesByName.Length)
		{
			do
			{
				Process process2 = processesByName[num];
				if (process2.Id != currentProcess.Id && 0 == string.Compare(process2.MainModule.FileName, currentProcess.MainModule.FileName, StringComparison.InvariantCultureIgnoreCase))
				{
					process = process2;
				}
				num++;
			}
			while (num < processesByName.Length);
		}
		HWND__* result = null;
		if (process != null)
		{
			IntPtr mainWindowHandle = process.MainWindowHandle;
			// A found instance without a main window yields a zero handle, the same as no instance
			// at all. The handle is narrowed to 32 bits.
			result = (HWND__*)mainWindowHandle.ToInt32();
		}
		return result;
	}

	/// <summary>
	/// Returns the slot just before last, so the vector must not be empty.
	/// </summary>
	internal static unsafe View** ViewVectorBack(std.view_vector* a)
	{
		return (View**)(*(int*)((byte*)a + 4) - 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ViewVectorEmpty(std.view_vector* a)
	{
		return (byte)(*(int*)a == *(int*)((byte*)a + 4) ? 1 : 0) != 0;
	}

	internal static unsafe std.view_iterator* ViewVectorEnd(std.view_vector* a, std.view_iterator* b)
	{
		*(int*)b = *(int*)((byte*)a + 4);
		return b;
	}

	internal static unsafe std.view_iterator* ViewVectorBegin(std.view_vector* a, std.view_iterator* b)
	{
		*(int*)b = *(int*)a;
		return b;
	}

	/// <summary>
	/// Drops the last element without a check, so callers must ensure the vector is not empty.
	/// </summary>
	internal static unsafe void ViewVectorPopBack(std.view_vector* a)
	{
		*(int*)((byte*)a + 4) = *(int*)((byte*)a + 4) + -4;
	}

	internal static unsafe void ViewVectorPushBack(std.view_vector* a, View** _Val)
	{
		Module1.ViewVectorEmplaceBack(a, _Val);
	}

	internal static unsafe void DestroyViewVector(std.view_vector* a)
	{
		Module1.TidyViewVector(a);
	}

	internal static unsafe std.view_vector* ConstructViewVector(std.view_vector* a)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		return a;
	}

	internal unsafe static std.view_iterator* ConstructViewIterator(std.view_iterator* a, View** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)a = (int)_Parg;
		return a;
	}

	internal unsafe static View*** ViewVectorLastPointer(std.view_vector_alloc* p0)
	{
		return (View***)((byte*)p0 + 4);
	}

	internal unsafe static View*** ViewVectorLastPointerConst(std.view_vector_alloc* p0)
	{
		return (View***)((byte*)p0 + 4);
	}

	internal unsafe static View*** ViewVectorFirstPointer(std.view_vector_alloc* p0)
	{
		return (View***)p0;
	}

	internal unsafe static View*** ViewVectorFirstPointerConst(std.view_vector_alloc* p0)
	{
		return (View***)p0;
	}

	internal unsafe static std.view_vector_val* ViewVectorDataOf(std.view_vector_alloc* p0)
	{
		return (std.view_vector_val*)p0;
	}

	internal unsafe static std.view_allocator* ViewAllocatorOf(std.view_vector_alloc* p0)
	{
		return (std.view_allocator*)p0;
	}

	internal static unsafe std.view_vector_alloc* ConstructViewVectorAlloc(std.view_vector_alloc* a)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		return a;
	}

	internal static unsafe void OrphanViewRange(std.view_vector* a, View** first, View** last)
	{
	}

	/// <summary>
	/// Frees the buffer with its full capacity in bytes, then nulls all three pointers so a second
	/// call does nothing.
	/// </summary>
	internal static unsafe void TidyViewVector(std.view_vector* a)
	{
		uint num = (uint)(*(int*)a);
		if (num != 0u)
		{
			Module1.Deallocate((void*)num, (uint)((int)((uint)(*(int*)((byte*)a + 8)) - num) >> 2 << 2));
			*(int*)a = 0;
			*(int*)((byte*)a + 4) = 0;
			*(int*)((byte*)a + 8) = 0;
		}
	}

	/// <summary>
	/// True while spare capacity remains between last and end.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ViewVectorHasUnusedCapacity(std.view_vector* a)
	{
		int result;
		if (*(int*)((byte*)a + 8) == *(int*)((byte*)a + 4))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe std.view_vector_val* ViewPairSecond(std.view_vector_pair* p0)
	{
		return (std.view_vector_val*)p0;
	}

	internal static unsafe std.view_allocator* ViewPairFirst(std.view_vector_pair* p0)
	{
		return (std.view_allocator*)p0;
	}

	internal unsafe static std.view_const_iterator* ConstructViewConstIterator(std.view_const_iterator* a, View** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)a = (int)_Parg;
		return a;
	}

	internal unsafe static View*** ViewVectorEndPointer(std.view_vector_alloc* p0)
	{
		return (View***)((byte*)p0 + 8);
	}

	internal unsafe static View*** ViewVectorEndPointerConst(std.view_vector_alloc* p0)
	{
		return (View***)((byte*)p0 + 8);
	}

	internal unsafe static std.view_vector_val* ViewVectorDataOfConst(std.view_vector_alloc* p0)
	{
		return (std.view_vector_val*)p0;
	}

	internal static unsafe void DestroyViewVectorAlloc(std.view_vector_alloc* a)
	{
	}

	internal static unsafe void DestroyViewRange(std.view_vector* a, View** _First, View** _Last)
	{
	}

	internal static unsafe uint ViewVectorCapacity(std.view_vector* a)
	{
		// Capacity in elements is the number of bytes between begin and end, divided by 4.
		return (uint)(*(int*)((byte*)a + 8) - *(int*)a >> 2);
	}

	internal static unsafe void DeallocateViews(std.view_allocator* a, View** _Ptr, uint _Count)
	{
		Module1.Deallocate((void*)_Ptr, _Count << 2);
	}

	internal unsafe static std.view_vector_val* ViewPairSecondConst(std.view_vector_pair* p0)
	{
		return (std.view_vector_val*)p0;
	}

	internal static unsafe std.view_vector_val* ForwardViewVectorVal(std.view_vector_val* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// memmove keeps overlapping ranges correct. The result points just past the last element
	/// written.
	/// </summary>
	internal static unsafe View** CopyMemmoveViews(View** _First, View** _Last, View** _Dest)
	{
		uint num = (uint)((byte*)_Last - (byte*)_First);
		Module1.memmove(_Dest, _First, num);
		return (View**)((byte*)_Dest + num);
	}

	internal static unsafe View** UnfancyViewPointer(View** _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void DestroyView(std.view_allocator* allocator, View** _Ptr)
	{
	}

	internal static unsafe View** ForwardViewPointer(View** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructView(std.view_allocator* allocator, View** _Ptr, View** a)
	{
		*(int*)_Ptr = *(int*)a;
	}

	internal static unsafe std.view_vector_pair* ConstructViewVectorPair(std.view_vector_pair* a, std._Zero_then_variadic_args_t tag)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		return a;
	}

	internal static unsafe void DestroyViewRangeWithAllocator(View** _First, View** _Last, std.view_allocator* _Al)
	{
	}

	internal static unsafe std.view_vector_val* ConstructViewVectorVal(std.view_vector_val* a)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
		return a;
	}

	/// <summary>
	/// Releases the old buffer before taking the new one. A size of 3 and capacity of 6 put last 12
	/// bytes and end 24 bytes past the new buffer.
	/// </summary>
	internal static unsafe void ViewVectorChangeArray(std.view_vector* a, View** _Newvec, uint _Newsize, uint _Newcapacity)
	{
		uint num = (uint)(*(int*)a);
		if (num != 0u)
		{
			Module1.Deallocate((void*)num, (uint)((int)((uint)(*(int*)((byte*)a + 8)) - num) >> 2 << 2));
		}
		*(int*)a = (int)_Newvec;
		*(int*)((byte*)a + 4) = (int)((int)_Newsize * 4 + (byte*)_Newvec);
		*(int*)((byte*)a + 8) = (int)((int)_Newcapacity * 4 + (byte*)_Newvec);
	}

	/// <summary>
	/// Grows capacity by half again, or takes the requested size when that is larger. Capacity 8
	/// with a request of 9 gives 12, and a request of 20 gives 20. When adding half would pass
	/// 1073741823 elements, the requested size is returned as is.
	/// </summary>
	internal static unsafe uint ViewVectorCalculateGrowth(std.view_vector* a, uint _Newsize)
	{
		uint num = 1073741823u;
		uint num3 = (uint)(*(int*)((byte*)a + 8) - *(int*)a >> 2);
		uint num4 = num3 >> 1;
		if (num3 <= num - num4)
		{
			uint num5 = num4 + num3;
			uint result;
			if (num5 >= _Newsize)
			{
				result = num5;
			}
			else
			{
				result = _Newsize;
			}
			return result;
		}
		return _Newsize;
	}

	internal static unsafe void ViewVectorMoveIfNoexcept(std.view_vector* a, View** _First, View** _Last, View** _Dest)
	{
		Module1.memmove(_Dest, _First, (uint)((byte*)_Last - (byte*)_First));
	}

	internal static unsafe View** ViewVectorUninitializedMove(std.view_vector* a, View** _First, View** _Last, View** _Dest)
	{
		uint num = (uint)((byte*)_Last - (byte*)_First);
		Module1.memmove(_Dest, _First, num);
		return (View**)((byte*)_Dest + num);
	}

	internal static unsafe uint ViewVectorMaxSize(std.view_vector* a)
	{
		// 1073741823 is the largest count of 4-byte elements whose byte size fits in 32 bits:
		// 1073741823 × 4 = 4294967292.
		return 1073741823u;
	}

	internal unsafe static uint ViewVectorSize(std.view_vector* p0)
	{
		return (uint)(*(int*)((byte*)p0 + 4) - *(int*)p0 >> 2);
	}

	internal static unsafe View** AllocateViews(std.view_allocator* a, uint _Count)
	{
		uint num = _Count << 2;
		void* result;
		// A count above 1073741823 would overflow the 32-bit byte size, so uint.MaxValue is
		// requested instead of a wrapped small value.
		if (1073741823u < _Count)
		{
			num = uint.MaxValue;
			result = Module1.AllocateAligned(num);
		}
		else if (num >= 4096u)
		{
			result = Module1.AllocateAligned(num);
		}
		else if (num != 0u)
		{
			result = Module1.@new(num);
		}
		else
		{
			// A zero count returns null without allocating.
			result = null;
		}
		return (View**)result;
	}

	internal static unsafe std.view_allocator* ForwardViewAllocator(std.view_allocator* a)
	{
		return a;
	}

	internal static unsafe uint ViewAllocatorMaxSize(std.view_allocator* allocator)
	{
		return 1073741823u;
	}

	internal unsafe static std.view_allocator* ViewAllocatorOfConst(std.view_vector_alloc* p0)
	{
		return (std.view_allocator*)p0;
	}

	internal static unsafe void ViewVectorMoveIfNoexceptTagged(std.view_vector* a, View** _First, View** _Last, View** _Dest, std.true_type tag)
	{
		Module1.memmove(_Dest, _First, (uint)((byte*)_Last - (byte*)_First));
	}

	internal unsafe static std.view_allocator* ViewPairFirstConst(std.view_vector_pair* p0)
	{
		return (std.view_allocator*)p0;
	}

	internal static unsafe View** ViewIteratorPointer(std.view_iterator* _Iter)
	{
		return (View**)(*(int*)_Iter);
	}

	/// <summary>
	/// Compares pointer values and returns _Last when no element matches, including on an empty
	/// range.
	/// </summary>
	internal static unsafe View** FindView(View** _First, View** _Last, View** _Val)
	{
		View** ptr = _First;
		if (_First != _Last)
		{
			int num = *(int*)_Val;
			while (*(int*)ptr != num)
			{
				ptr = (View**)((byte*)ptr + 4);
				if (ptr == _Last)
				{
					break;
				}
			}
		}
		return ptr;
	}

	internal static unsafe std.view_iterator* SeekViewIterator(std.view_iterator* _Iter, View** _Right)
	{
		*(int*)_Iter = (int)_Right;
		return _Iter;
	}

	internal unsafe static std._Really_trivial_ptr_iterator_tag* ViewPointerIteratorCategory(std._Really_trivial_ptr_iterator_tag* a, View*** first, View*** last)
	{
		return a;
	}

	internal static unsafe View** CopyViewsTrivially(View** _First, View** _Last, View** _Dest, std._Trivially_copyable_ptr_iterator_tag tag)
	{
		uint num = (uint)((byte*)_Last - (byte*)_First);
		Module1.memmove(_Dest, _First, num);
		return (View**)((byte*)_Dest + num);
	}

	internal static unsafe void DestroyViewRangeTagged(View** first, View** last, std.view_allocator* allocator, std.true_type tag)
	{
	}
}
