/*
 * Connects native view structures to managed WinForms objects by reading and writing fixed byte
 * offsets. A view keeps a GCHandle slot for its form at offset 16, one for its id-keyed item
 * dictionary at offset 20 and one for its current item at offset 32; the slot helpers allocate,
 * dereference, retarget and free those handles. Building a view allocates its 60-byte block,
 * creates the form, then creates, places and moves items taken from the template's 1452-byte
 * entries. The remaining helpers work on native three-word vectors (first, last, end), for 24-byte
 * wide strings, 1452-byte template items and 4-byte view pointers. The manager helpers read the
 * builder at manager offset 4.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Each per-item function here forwards to the NWFViewItem that NWFViewGetItem returns for the
	/// given number, and checks nothing itself, so an unknown number has whatever effect that
	/// lookup gives it.
	/// </summary>
	internal static unsafe int NWFViewMeasureItemHeight(NWFView* view, int itemNum, int desiredLines)
	{
		return NWFViewGetItem(view, itemNum).measureHeight(desiredLines);
	}

	internal static unsafe int NWFViewMeasureItemWidth(NWFView* view, int itemNum)
	{
		return NWFViewGetItem(view, itemNum).measureWidth();
	}

	internal static unsafe void NWFViewGetItemTrueDimensions(NWFView* view, int itemNum, tagRECT* dimensions)
	{
		NWFViewGetItem(view, itemNum).getTrueDimensions(dimensions);
	}

	internal static unsafe int NWFViewGetItemEntryType(NWFView* view, int itemNum)
	{
		return NWFViewGetItem(view, itemNum).getEntryType();
	}

	internal static unsafe void NWFViewSpellcheck(NWFView* view)
	{
		// Runs spellcheck on every item in the id-keyed dictionary, in the dictionary's
		// enumeration order. Items must not be added to or removed from that dictionary during the
		// loop, or MoveNext throws InvalidOperationException.
		Dictionary<int, NWFViewItem>.Enumerator e = GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).GetEnumerator();
		while (e.MoveNext())
		{
			KeyValuePair<int, NWFViewItem> current = e.Current;
			current.Value.spellcheck();
		}
	}

	internal static unsafe void NWFViewSpellcheckItemInteractively(NWFView* view, int itemNum)
	{
		NWFViewGetItem(view, itemNum).spellcheckInteractively();
	}

	internal static unsafe int NWFViewGetCurrentEditItemId(NWFView* view)
	{
		ItemRoot* current = (ItemRoot*)((byte*)view + 32);
		// Yields the item ID only when the item at offset 32 is an edit item; otherwise returns -1.
		if (DereferenceItemRoot(current).getType() == (int)EScreenItemType.NWFEDITITEM_TYPE)
		{
			return DereferenceItemRoot(current).getItemID();
		}
		return -1;
	}

	internal static unsafe void NWFViewAddMenu(NWFView* view, std.wstring* menuName, int newMenuID)
	{
		// The menu functions share one pattern: the form comes from the slot at view offset 16,
		// and when it has no menu the call does nothing and reports nothing.
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			menu.addMenu(StringConverter.convert(menuName), newMenuID);
		}
	}

	internal static unsafe void NWFViewAddMenuItem(NWFView* view, int menuID, std.wstring* menuItem, int newMenuItemID)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			// The as cast yields null when the id is unknown or names something other than a
			// ToolStripMenuItem, such as a separator. In that case no item is added.
			ToolStripMenuItem toolStripMenuItem = menu.getItemById(menuID) as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				menu.addMenuItem(toolStripMenuItem, StringConverter.convert(menuItem), newMenuItemID);
			}
		}
	}

	internal static unsafe void NWFViewAddMenuSeparator(NWFView* view, int menuID)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			ToolStripMenuItem toolStripMenuItem = menu.getItemById(menuID) as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				// The separator is appended to the submenu found by id. An id that does not
				// resolve to a ToolStripMenuItem is ignored in the same way as in
				// NWFViewAddMenuItem.
				menu.addSeparator(toolStripMenuItem);
			}
		}
	}

	internal static unsafe void NWFViewEnableMenu(NWFView* view, int subMenuPosition, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			menu.enableMenu(subMenuPosition, enabled);
		}
	}

	internal static unsafe void NWFViewEnableMenuItem(NWFView* view, int subMenuItem, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			menu.enableMenuItem(subMenuItem, enabled);
		}
	}

	internal static unsafe void NWFViewChangeMenuItemText(NWFView* view, int subMenuItem, std.wstring* text)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			// The native string pointer is passed through unconverted, while NWFViewAddMenu and
			// NWFViewAddMenuItem convert theirs with StringConverter first.
			menu.changeMenuItemText(subMenuItem, text);
		}
	}

	internal static unsafe void NWFViewCheckMenuItem(NWFView* view, int subMenuItem, [MarshalAs(UnmanagedType.U1)] bool @checked)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			menu.checkMenuItem(subMenuItem, @checked);
		}
	}

	internal static unsafe void NWFViewUpdateEditMenu(NWFView* view)
	{
		NWFMenu menu = DereferenceFormRoot((FormRoot*)((byte*)view + 16)).getMenu();
		if (menu != null)
		{
			menu.updateEditMenu();
		}
	}

	internal static unsafe void NWFViewShowPopupMenu(NWFView* view, std.wstring* eventPrefix, std.wstring* menuItems, int cntItems)
	{
		// Goes straight to the form and skips the menu lookup. The prefix, item array and count
		// are handed over as native values.
		DereferenceFormRoot((FormRoot*)((byte*)view + 16)).showPopupMenu(eventPrefix, menuItems, cntItems);
	}

	internal static unsafe void NWFViewClearAllDirty(NWFView* view)
	{
		Dictionary<int, NWFViewItem>.Enumerator e = GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).GetEnumerator();
		while (e.MoveNext())
		{
			KeyValuePair<int, NWFViewItem> current = e.Current;
			// Clears the flag on every item. NWFViewIsDirty returns false right afterwards.
			current.Value.setDirty(false);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewIsDirty(NWFView* view)
	{
		Dictionary<int, NWFViewItem>.Enumerator e = GetItemsByIdRoot((ItemsByIdRoot*)((byte*)view + 20)).GetEnumerator();
		while (e.MoveNext())
		{
			KeyValuePair<int, NWFViewItem> current = e.Current;
			// Returns on the first dirty item it meets. An empty dictionary yields false.
			if (current.Value.isDirty())
			{
				return true;
			}
		}
		return false;
	}

	internal static unsafe void NWFViewSetItemDirty(NWFView* view, int whichItem)
	{
		// Single-item counterpart of NWFViewClearAllDirty. NWFViewIsDirty reports true as soon as
		// any one item is set this way.
		NWFViewGetItem(view, whichItem).setDirty(true);
	}

	internal static unsafe void NWFViewClearItemDirty(NWFView* view, int whichItem)
	{
		NWFViewGetItem(view, whichItem).setDirty(false);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewIsItemDirty(NWFView* view, int whichItem)
	{
		return NWFViewGetItem(view, whichItem).isDirty();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewIsFontInstalled(NWFView* view, std.wstring* fontName)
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
				// The comparison ignores case, so asking for "arial" when the family reports
				// "Arial" still counts as installed.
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
	internal static unsafe NWFViewItem DereferenceItemRoot(ItemRoot* root)
	{
		// Casting IntPtr.Zero to GCHandle throws InvalidOperationException. A slot zeroed by
		// FreeItemRoot must therefore be allocated again before it is read.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (NWFViewItem)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe NWFViewItem GetItemRoot(ItemRoot* root)
	{
		// Does exactly what DereferenceItemRoot does. Either one may be used.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (NWFViewItem)gchandle.Target;
	}

	internal static unsafe ItemRoot* AssignItemRoot(ItemRoot* root, ItemRoot* other)
	{
		// Reads the other slot's target first and writes it into this slot's existing handle.
		// Afterwards both handles refer to the same item, and each handle must still be freed on
		// its own.
		NWFViewItem item = GetItemRoot(other);
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = item;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ItemRoot* AssignItemRoot(ItemRoot* root, NWFViewItem t)
	{
		// Retargets the existing handle and allocates nothing. The slot must already hold a live
		// handle from AllocateItemRoot.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return root;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeItemRoot(ItemRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		// Frees the handle and then zeroes the slot. Any later Dereference, Get or Assign on the
		// slot fails until AllocateItemRoot runs again.
		gchandle.Free();
		*(int*)root = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ItemRoot* AllocateItemRoot(ItemRoot* root)
	{
		// GCHandle.Alloc(object) creates a Normal handle, here with a null target. Until an Assign
		// call, dereferencing the slot returns null. After that, the handle keeps its target alive
		// until the Free call, even with no other managed reference.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)value.ToPointer();
		return root;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<string, NWFViewItem> DereferenceItemsByNameRoot(ItemsByNameRoot* root)
	{
		// Same slot protocol as ItemRoot, applied to the name-keyed dictionary. Between the
		// Allocate call and an Assign call the target is null, and this returns null.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<string, NWFViewItem>)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<string, NWFViewItem> GetItemsByNameRoot(ItemsByNameRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<string, NWFViewItem>)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ItemsByNameRoot* AssignItemsByNameRoot(ItemsByNameRoot* root, Dictionary<string, NWFViewItem> t)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return root;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeItemsByNameRoot(ItemsByNameRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)root = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ItemsByNameRoot* AllocateItemsByNameRoot(ItemsByNameRoot* root)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)value.ToPointer();
		return root;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<int, NWFViewItem> DereferenceItemsByIdRoot(ItemsByIdRoot* root)
	{
		// The spellcheck and dirty-flag functions reach this dictionary through the slot at view
		// offset 20. If the slot's target is still null there, GetEnumerator throws
		// NullReferenceException.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<int, NWFViewItem>)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<int, NWFViewItem> GetItemsByIdRoot(ItemsByIdRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (Dictionary<int, NWFViewItem>)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ItemsByIdRoot* AssignItemsByIdRoot(ItemsByIdRoot* root, Dictionary<int, NWFViewItem> t)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeItemsByIdRoot(ItemsByIdRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)root = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ItemsByIdRoot* AllocateItemsByIdRoot(ItemsByIdRoot* root)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)value.ToPointer();
		return root;
	}

	[SecuritySafeCritical]
	internal static unsafe NWFMainForm DereferenceFormRoot(FormRoot* root)
	{
		// Every menu function and the popup call read the form through this slot, stored at view
		// offset 16.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (NWFMainForm)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe NWFMainForm GetFormRoot(FormRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		return (NWFMainForm)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe FormRoot* AssignFormRoot(FormRoot* root, NWFMainForm t)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeFormRoot(FormRoot* root)
	{
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)root = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe FormRoot* AllocateFormRoot(FormRoot* root)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)value.ToPointer();
		return root;
	}

	internal static unsafe std.wstring* WideStringVectorAt(std.wstring_vector* vector, uint _Pos)
	{
		// Each wide string occupies 24 bytes, counted from the first pointer. For example,
		// position 2 resolves to first + 48. There is no bounds check.
		return (std.wstring*)((int)(_Pos * 24u) + *(int*)vector);
	}

	internal static unsafe uint WideStringSize(std.wstring* str)
	{
		// The string's length is the 32-bit word at byte 16 of the 24-byte string.
		return (uint)(*(int*)((byte*)str + 16));
	}

	internal static unsafe std.wstring_allocator* CopyWideStringAllocator(std.wstring_allocator* allocator, std.wstring_allocator* _Al)
	{
		// Returns the destination allocator and reads nothing from _Al.
		return allocator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateWideStringVector(std.wstring_vector* vector, uint _Newcapacity)
	{
		*(int*)vector = 0;
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		// The three words are zeroed before any check, so a zero capacity returns false and leaves
		// an empty vector with null pointers.
		if (_Newcapacity == 0u)
		{
			return false;
		}
		// 178956970 × 24 = 4294967280, the largest multiple of 24 that fits in 32 bits. A capacity
		// above this would overflow the byte count.
		if (_Newcapacity > 178956970u)
		{
			ThrowVectorTooLong();
		}
		// The vector's own address doubles as its allocator.
		std.wstring* buffer = AllocateWideStrings((std.wstring_allocator*)vector, _Newcapacity);
		*(int*)vector = (int)buffer;
		*(int*)((byte*)vector + 4) = (int)buffer;
		*(int*)((byte*)vector + 8) = (int)((int)_Newcapacity * 24 + (byte*)buffer);
		// first and last both point at the new buffer, so the size is 0. end sits capacity × 24
		// bytes further on; a capacity of 3 puts end at buffer + 72.
		return true;
	}

	internal static unsafe std.wstring_vector_val* ConstructWideStringVectorVal(std.wstring_vector_val* value, std.wstring_allocator* _Al)
	{
		*(int*)value = 0;
		*(int*)((byte*)value + 4) = 0;
		*(int*)((byte*)value + 8) = 0;
		return value;
	}

	internal static unsafe std.wstring* WideStringVectorMove(std.wstring_vector* vector, std.wstring* _First, std.wstring* _Last, std.wstring* _Dest)
	{
		// Passes the vector's address as the allocator, as AllocateWideStringVector does.
		return UninitializedMoveWideStrings(_First, _Last, _Dest, (std.wstring_allocator*)vector);
	}

	internal static unsafe std.wstring_allocator* ForwardWideStringAllocator(std.wstring_allocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.wstring_vector_pair* ConstructWideStringVectorPair(std.wstring_vector_pair* pair, std._One_then_variadic_args_t tag, std.wstring_allocator* _Val1)
	{
		*(int*)pair = 0;
		*(int*)((byte*)pair + 4) = 0;
		*(int*)((byte*)pair + 8) = 0;
		return pair;
	}

	internal static unsafe std.wstring* MoveWideString(std.wstring* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The 60-byte block is freed only if NWFViewConstruct throws. On success, ownership passes to
	/// the returned view.
	/// </summary>
	internal static unsafe NWFView* NWFViewBuilderCreateView(NWFViewBuilder* builder)
	{
		NWFView* memory = (NWFView*)@new(60u);
		bool constructed = false;
		NWFView* result;
		try
		{
			if (memory != null)
			{
				result = NWFViewConstruct(memory);
				constructed = true;
				return result;
			}
			// When @new returns null, no construction runs and the result is null. Setting
			// constructed keeps the finally block from deleting the null block.
			result = null;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, 60u);
			}
		}
		return result;
	}

	internal static unsafe NWFView* NWFViewBuilderCreateView(NWFViewBuilder* builder, ScreenTemplate* st)
	{
		NWFView* memory = (NWFView*)@new(60u);
		bool constructed = false;
		NWFView* view;
		try
		{
			if (memory != null)
			{
				view = NWFViewConstruct(memory);
				constructed = true;
			}
			else
			{
				view = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(memory, 60u);
			}
		}
		// The form has to exist before NWFViewBuilderBuildView, because that method begins by
		// reading NWFViewGetForm(view).
		NWFViewBuilderCreateForm(builder, view, st);
		NWFViewBuilderBuildView(builder, view, st);
		return view;
	}

	/// <summary>
	/// Layout is suspended while items are created and placed, so the form is not laid out once per
	/// added control. ActiveControl is cleared before NWFViewBuilderDestroyItems touches the
	/// existing contents, and NWFViewBuilderFinishView runs only after ResumeLayout.
	/// </summary>
	internal static unsafe void NWFViewBuilderBuildView(NWFViewBuilder* builder, NWFView* view, ScreenTemplate* st)
	{
		NWFViewGetForm(view).ActiveControl = null;
		NWFViewGetForm(view).SuspendLayout();
		NWFViewBuilderDestroyItems(builder, view);
		NWFViewClearItems(view);
		NWFViewBuilderCreateItems(builder, view, st);
		NWFViewGetForm(view).ResumeLayout();
		NWFViewBuilderFinishView(builder, view);
	}

	/// <summary>
	/// Builds the view's items in three separate passes over the template's 1452-byte items. Every
	/// item is created and added before the second pass, because that pass fetches items by index
	/// through NWFViewGetItem. Positions are applied last, after each item has been through
	/// NWFViewBuilderPlaceItem.
	/// </summary>
	internal static unsafe void NWFViewBuilderCreateItems(NWFViewBuilder* builder, NWFView* view, ScreenTemplate* st)
	{
		// The item count is the 16-bit value at template offset 204, and the item vector starts at
		// offset 208. A count of zero or less skips all three passes.
		int count = *(short*)((byte*)st + 204);
		int index = 0;
		if (0 < count)
		{
			std.template_item_vector* items = (std.template_item_vector*)((byte*)st + 208);
			std.template_item_vector* last = (std.template_item_vector*)((byte*)items + 4);
			int offset = 0;
			do
			{
				int first = *(int*)items;
				// Stops when the index reaches the vector's real length, so a count larger than
				// the vector is cut short. For example, a span of 2904 bytes holds two items, so a
				// count of 3 stops at index 2, where ThrowVectorSubscriptOutOfRange throws.
				if ((uint)((*(int*)last - first) / 1452) <= (uint)index)
				{
					ThrowVectorSubscriptOutOfRange();
					break;
				}
				// offset grows by 1452 per index, so the item address is first + index × 1452.
				// first is read again on every iteration.
				ScreenTemplateItem* sti = (ScreenTemplateItem*)(offset + first);
				NWFViewItem item = NWFViewBuilderCreateItem(builder, view, sti);
				// The control is initialized before the item joins the view, so every item the
				// later passes fetch already has its control.
				item.initializeControl();
				NWFViewAddItem(view, item);
				index++;
				offset += 1452;
			}
			while (index < count);
		}
		index = 0;
		if (0 < count)
		{
			std.template_item_vector* items = (std.template_item_vector*)((byte*)st + 208);
			std.template_item_vector* last = (std.template_item_vector*)((byte*)items + 4);
			int offset = 0;
			do
			{
				int first = *(int*)items;
				if ((uint)((*(int*)last - first) / 1452) <= (uint)index)
				{
					ThrowVectorSubscriptOutOfRange();
					break;
				}
				ScreenTemplateItem* sti = (ScreenTemplateItem*)(offset + first);
				// Template entry i is paired with the item that NWFViewGetItem returns for i. This
				// relies on the first pass adding items in template order.
				NWFViewBuilderPlaceItem(builder, view, sti, NWFViewGetItem(view, index));
				index++;
				offset += 1452;
			}
			while (index < count);
		}
		index = 0;
		if (0 < count)
		{
			std.template_item_vector* items = (std.template_item_vector*)((byte*)st + 208);
			std.template_item_vector* last = (std.template_item_vector*)((byte*)items + 4);
			int offset = 0;
			do
			{
				int first = *(int*)items;
				if ((uint)((*(int*)last - first) / 1452) <= (uint)index)
				{
					ThrowVectorSubscriptOutOfRange();
					break;
				}
				ScreenTemplateItem* sti = (ScreenTemplateItem*)(offset + first);
				// The template item's leading bytes are read as a tagRECT and give the item its
				// final bounds.
				NWFViewGetItem(view, index).move((tagRECT*)sti);
				index++;
				offset += 1452;
			}
			while (index < count);
		}
	}

	internal static unsafe ScreenTemplateItem* TemplateItemAt(std.template_item_vector* vector, uint _Pos)
	{
		int first = *(int*)vector;
		// Bounds check in units of 1452 bytes. With a span of 4356 bytes, only positions 0 to 2
		// pass.
		if ((uint)((*(int*)((byte*)vector + 4) - first) / 1452) <= _Pos)
		{
			ThrowVectorSubscriptOutOfRange();
		}
		// For example, position 2 resolves to first + 2904.
		return (ScreenTemplateItem*)((int)(_Pos * 1452u) + first);
	}

	internal unsafe static ScreenTemplateItem** TemplateItemsFirstPointer(std.template_item_vector_alloc* vectorData)
	{
		// The first-element pointer is the word at offset 0, and the last-element pointer is the
		// word at offset 4.
		return (ScreenTemplateItem**)vectorData;
	}

	internal static unsafe uint TemplateItemCount(std.template_item_vector* vector)
	{
		// Derives the count from the byte span between the first and last pointers. For example,
		// 4356 / 1452 gives 3.
		return (uint)((*(int*)((byte*)vector + 4) - *(int*)vector) / 1452);
	}

	internal static unsafe ScreenTemplateItem** TemplateItemsLastPointer(std.template_item_vector_alloc* vectorData)
	{
		return (ScreenTemplateItem**)((byte*)vectorData + 4);
	}

	internal unsafe static ScreenTemplateItem** TemplateItemsFirstPointerConst(std.template_item_vector_alloc* vectorData)
	{
		return (ScreenTemplateItem**)vectorData;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsDataOf(std.template_item_vector_alloc* vectorData)
	{
		return (std.template_item_vector_val*)vectorData;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsPairSecond(std.template_item_vector_pair* pair)
	{
		return (std.template_item_vector_val*)pair;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsDataOfConst(std.template_item_vector_alloc* vectorData)
	{
		return (std.template_item_vector_val*)vectorData;
	}

	internal unsafe static std.template_item_vector_val* TemplateItemsPairSecondConst(std.template_item_vector_pair* pair)
	{
		return (std.template_item_vector_val*)pair;
	}

	internal static unsafe void NWFViewManagerDestroy(NWFViewManager* manager)
	{
		// Frees the block whose address is the word at manager offset 4. NWFViewManagerCreateView
		// uses that same word as its builder.
		delete((void*)(*(int*)((byte*)manager + 4)), 1u);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool blg(NWFViewManager* manager, HWND__* hwnd)
	{
		// Returns false for every manager and window.
		return false;
	}

	/// <summary>
	/// Moves the word at manager offset 12 back by one 4-byte slot, the same step as
	/// ViewVectorPopBack. It does not check for emptiness and does not delete the view.
	/// </summary>
	internal static unsafe void NWFViewManagerPopView(NWFViewManager* manager)
	{
		*(int*)((byte*)manager + 12) = *(int*)((byte*)manager + 12) + -4;
	}

	internal static unsafe View* NWFViewManagerCreateView(NWFViewManager* manager, ScreenTemplate* scrTemplate, short* rError)
	{
		// Builds the view with the builder stored at manager offset 4. rError is never written.
		return (View*)NWFViewBuilderCreateView((NWFViewBuilder*)(*(int*)((byte*)manager + 4)), scrTemplate);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NWFViewManagerGetPercentOfNormal(NWFViewManager* manager, int* rPercentOfNormal)
	{
		*rPercentOfNormal = *(int*)((byte*)manager + 24);
		// The percentage is written out even when the flag byte at offset 20 is zero and the call
		// returns false.
		return *((byte*)manager + 20) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool blm(NWFViewManager* manager)
	{
		return false;
	}

	internal static unsafe HWND__* NWFViewManagerFindOtherInstance(NWFViewManager* manager)
	{
		Process currentProcess = Process.GetCurrentProcess();
		Process otherInstance = null;
		Process[] processesByName = Process.GetProcessesByName(currentProcess.ProcessName);
		int index = 0;
		if (0 < processesByName.Length)
		{
			do
			{
				Process candidate = processesByName[index];
				// A candidate must differ in process Id but run the same executable path, compared
				// without regard to case. This excludes the current process itself.
				if (candidate.Id != currentProcess.Id && 0 == string.Compare(candidate.MainModule.FileName, currentProcess.MainModule.FileName, StringComparison.InvariantCultureIgnoreCase))
				{
					// The loop does not stop at a match, so when several other instances exist,
					// the last one listed wins.
					otherInstance = candidate;
				}
				index++;
			}
			while (index < processesByName.Length);
		}
		HWND__* result = null;
		if (otherInstance != null)
		{
			IntPtr mainWindowHandle = otherInstance.MainWindowHandle;
			// Process.MainWindowHandle is IntPtr.Zero for a process with no main window, so the
			// result is then null even though an instance was found. The handle is cut to 32 bits.
			result = (HWND__*)mainWindowHandle.ToInt32();
		}
		return result;
	}

	internal static unsafe View** ViewVectorBack(std.view_vector* vector)
	{
		// Points at the last element, 4 bytes before last. The vector must not be empty.
		return (View**)(*(int*)((byte*)vector + 4) - 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ViewVectorEmpty(std.view_vector* vector)
	{
		// The vector is empty when first equals last. Capacity plays no part.
		return *(int*)vector == *(int*)((byte*)vector + 4);
	}

	internal static unsafe std.view_iterator* ViewVectorEnd(std.view_vector* vector, std.view_iterator* result)
	{
		*(int*)result = *(int*)((byte*)vector + 4);
		return result;
	}

	internal static unsafe std.view_iterator* ViewVectorBegin(std.view_vector* vector, std.view_iterator* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	internal static unsafe void ViewVectorPopBack(std.view_vector* vector)
	{
		*(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + -4;
	}

	internal static unsafe void ViewVectorPushBack(std.view_vector* vector, View** _Val)
	{
		ViewVectorEmplaceBack(vector, _Val);
	}

	internal static unsafe void DestroyViewVector(std.view_vector* vector)
	{
		TidyViewVector(vector);
	}

	internal static unsafe std.view_vector* ConstructViewVector(std.view_vector* vector)
	{
		*(int*)vector = 0;
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		return vector;
	}

	internal unsafe static std.view_iterator* ConstructViewIterator(std.view_iterator* iterator, View** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)iterator = (int)_Parg;
		return iterator;
	}

	internal unsafe static View*** ViewVectorLastPointer(std.view_vector_alloc* vectorData)
	{
		return (View***)((byte*)vectorData + 4);
	}

	internal unsafe static View*** ViewVectorLastPointerConst(std.view_vector_alloc* vectorData)
	{
		return (View***)((byte*)vectorData + 4);
	}

	internal unsafe static View*** ViewVectorFirstPointer(std.view_vector_alloc* vectorData)
	{
		return (View***)vectorData;
	}

	internal unsafe static View*** ViewVectorFirstPointerConst(std.view_vector_alloc* vectorData)
	{
		return (View***)vectorData;
	}

	internal unsafe static std.view_vector_val* ViewVectorDataOf(std.view_vector_alloc* vectorData)
	{
		return (std.view_vector_val*)vectorData;
	}

	internal unsafe static std.view_allocator* ViewAllocatorOf(std.view_vector_alloc* vectorData)
	{
		return (std.view_allocator*)vectorData;
	}

	internal static unsafe std.view_vector_alloc* ConstructViewVectorAlloc(std.view_vector_alloc* vectorData)
	{
		*(int*)vectorData = 0;
		*(int*)((byte*)vectorData + 4) = 0;
		*(int*)((byte*)vectorData + 8) = 0;
		return vectorData;
	}

	internal static unsafe void OrphanViewRange(std.view_vector* vector, View** first, View** last)
	{
	}

	internal static unsafe void TidyViewVector(std.view_vector* vector)
	{
		uint first = (uint)(*(int*)vector);
		if (first != 0u)
		{
			// (end − first) >> 2 << 2 is the capacity in bytes rounded down to whole pointers. The
			// block is freed only when first is non-zero, and the three words are then zeroed.
			Deallocate((void*)first, (uint)((int)((uint)(*(int*)((byte*)vector + 8)) - first) >> 2 << 2));
			*(int*)vector = 0;
			*(int*)((byte*)vector + 4) = 0;
			*(int*)((byte*)vector + 8) = 0;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ViewVectorHasUnusedCapacity(std.view_vector* vector)
	{
		int result;
		// Returns true when end differs from last, meaning at least one more pointer fits without
		// reallocating.
		if (*(int*)((byte*)vector + 8) == *(int*)((byte*)vector + 4))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe std.view_vector_val* ViewPairSecond(std.view_vector_pair* pair)
	{
		return (std.view_vector_val*)pair;
	}

	internal static unsafe std.view_allocator* ViewPairFirst(std.view_vector_pair* pair)
	{
		return (std.view_allocator*)pair;
	}

	internal unsafe static std.view_const_iterator* ConstructViewConstIterator(std.view_const_iterator* iterator, View** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)iterator = (int)_Parg;
		return iterator;
	}

	internal unsafe static View*** ViewVectorEndPointer(std.view_vector_alloc* vectorData)
	{
		return (View***)((byte*)vectorData + 8);
	}

	internal unsafe static View*** ViewVectorEndPointerConst(std.view_vector_alloc* vectorData)
	{
		return (View***)((byte*)vectorData + 8);
	}

	internal unsafe static std.view_vector_val* ViewVectorDataOfConst(std.view_vector_alloc* vectorData)
	{
		return (std.view_vector_val*)vectorData;
	}

	internal static unsafe void DestroyViewVectorAlloc(std.view_vector_alloc* vectorData)
	{
	}

	internal static unsafe void DestroyViewRange(std.view_vector* vector, View** _First, View** _Last)
	{
	}

	internal static unsafe uint ViewVectorCapacity(std.view_vector* vector)
	{
		// Capacity counts 4-byte slots between first and end. A 40-byte span gives 10.
		return (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
	}

	internal static unsafe void DeallocateViews(std.view_allocator* allocator, View** _Ptr, uint _Count)
	{
		// Converts the pointer count to bytes: 5 pointers release 20 bytes.
		Deallocate((void*)_Ptr, _Count << 2);
	}

	internal unsafe static std.view_vector_val* ViewPairSecondConst(std.view_vector_pair* pair)
	{
		return (std.view_vector_val*)pair;
	}

	internal static unsafe std.view_vector_val* ForwardViewVectorVal(std.view_vector_val* _Val)
	{
		return _Val;
	}

	internal static unsafe View** CopyMemmoveViews(View** _First, View** _Last, View** _Dest)
	{
		// memmove tolerates overlapping ranges. The return value is just past the last pointer
		// written.
		uint bytes = (uint)((byte*)_Last - (byte*)_First);
		memmove(_Dest, _First, bytes);
		return (View**)((byte*)_Dest + bytes);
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

	internal static unsafe std.view_vector_pair* ConstructViewVectorPair(std.view_vector_pair* pair, std._Zero_then_variadic_args_t tag)
	{
		*(int*)pair = 0;
		*(int*)((byte*)pair + 4) = 0;
		*(int*)((byte*)pair + 8) = 0;
		return pair;
	}

	internal static unsafe void DestroyViewRangeWithAllocator(View** _First, View** _Last, std.view_allocator* _Al)
	{
	}

	internal static unsafe std.view_vector_val* ConstructViewVectorVal(std.view_vector_val* value)
	{
		*(int*)value = 0;
		*(int*)((byte*)value + 4) = 0;
		*(int*)((byte*)value + 8) = 0;
		return value;
	}

	internal static unsafe void ViewVectorChangeArray(std.view_vector* vector, View** _Newvec, uint _Newsize, uint _Newcapacity)
	{
		// Any old block is freed before the new one is installed. The new block must not alias the
		// old one.
		uint first = (uint)(*(int*)vector);
		if (first != 0u)
		{
			Deallocate((void*)first, (uint)((int)((uint)(*(int*)((byte*)vector + 8)) - first) >> 2 << 2));
		}
		*(int*)vector = (int)_Newvec;
		*(int*)((byte*)vector + 4) = (int)((int)_Newsize * 4 + (byte*)_Newvec);
		*(int*)((byte*)vector + 8) = (int)((int)_Newcapacity * 4 + (byte*)_Newvec);
	}

	internal static unsafe uint ViewVectorCalculateGrowth(std.view_vector* vector, uint _Newsize)
	{
		uint maxSize = 1073741823u;
		uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
		uint half = capacity >> 1;
		// Grows by half the current capacity unless that would pass 1073741823 slots. For example,
		// capacity 10 gives 15, and a requested size of 16 returns 16. Near the limit, the
		// requested size is returned as is.
		if (capacity <= maxSize - half)
		{
			uint grown = half + capacity;
			uint result;
			if (grown >= _Newsize)
			{
				result = grown;
			}
			else
			{
				result = _Newsize;
			}
			return result;
		}
		return _Newsize;
	}

	internal static unsafe void ViewVectorMoveIfNoexcept(std.view_vector* vector, View** _First, View** _Last, View** _Dest)
	{
		memmove(_Dest, _First, (uint)((byte*)_Last - (byte*)_First));
	}

	internal static unsafe View** ViewVectorUninitializedMove(std.view_vector* vector, View** _First, View** _Last, View** _Dest)
	{
		uint bytes = (uint)((byte*)_Last - (byte*)_First);
		// The range is copied byte for byte, and the end of the destination range is returned.
		memmove(_Dest, _First, bytes);
		return (View**)((byte*)_Dest + bytes);
	}

	internal static unsafe uint ViewVectorMaxSize(std.view_vector* vector)
	{
		// 1073741823 × 4 is the largest pointer-sized byte count below 2^32.
		return 1073741823u;
	}

	internal unsafe static uint ViewVectorSize(std.view_vector* vector)
	{
		// Size is the number of 4-byte slots from first to last.
		return (uint)(*(int*)((byte*)vector + 4) - *(int*)vector >> 2);
	}

	internal static unsafe View** AllocateViews(std.view_allocator* allocator, uint _Count)
	{
		uint bytes = _Count << 2;
		void* result;
		if (1073741823u < _Count)
		{
			// A count beyond the maximum sets the byte request to uint.MaxValue and sends it to
			// the aligned allocator.
			bytes = uint.MaxValue;
			result = AllocateAligned(bytes);
		}
		else if (bytes >= 4096u)
		{
			// Requests of 4096 bytes or more, such as 1024 pointers, use AllocateAligned. A
			// request of 1023 pointers (4092 bytes) uses @new.
			result = AllocateAligned(bytes);
		}
		else if (bytes != 0u)
		{
			result = @new(bytes);
		}
		else
		{
			// A count of zero allocates nothing and returns null.
			result = null;
		}
		return (View**)result;
	}

	internal static unsafe std.view_allocator* ForwardViewAllocator(std.view_allocator* allocator)
	{
		return allocator;
	}

	internal static unsafe uint ViewAllocatorMaxSize(std.view_allocator* allocator)
	{
		return 1073741823u;
	}

	internal unsafe static std.view_allocator* ViewAllocatorOfConst(std.view_vector_alloc* vectorData)
	{
		return (std.view_allocator*)vectorData;
	}

	internal static unsafe void ViewVectorMoveIfNoexceptTagged(std.view_vector* vector, View** _First, View** _Last, View** _Dest, std.true_type tag)
	{
		memmove(_Dest, _First, (uint)((byte*)_Last - (byte*)_First));
	}

	internal unsafe static std.view_allocator* ViewPairFirstConst(std.view_vector_pair* pair)
	{
		return (std.view_allocator*)pair;
	}

	internal static unsafe View** ViewIteratorPointer(std.view_iterator* _Iter)
	{
		return (View**)(*(int*)_Iter);
	}

	internal static unsafe View** FindView(View** _First, View** _Last, View** _Val)
	{
		View** current = _First;
		if (_First != _Last)
		{
			// Compares raw pointer values and stops at the first match. It returns _Last when
			// nothing matches, and also when the range is empty.
			int value = *(int*)_Val;
			while (*(int*)current != value)
			{
				current = (View**)((byte*)current + 4);
				if (current == _Last)
				{
					break;
				}
			}
		}
		return current;
	}

	internal static unsafe std.view_iterator* SeekViewIterator(std.view_iterator* _Iter, View** _Right)
	{
		*(int*)_Iter = (int)_Right;
		return _Iter;
	}

	internal unsafe static std._Really_trivial_ptr_iterator_tag* ViewPointerIteratorCategory(std._Really_trivial_ptr_iterator_tag* tag, View*** first, View*** last)
	{
		return tag;
	}

	internal static unsafe View** CopyViewsTrivially(View** _First, View** _Last, View** _Dest, std._Trivially_copyable_ptr_iterator_tag tag)
	{
		uint bytes = (uint)((byte*)_Last - (byte*)_First);
		// Same byte-wise memmove as CopyMemmoveViews. The tag argument only selects this overload.
		memmove(_Dest, _First, bytes);
		return (View**)((byte*)_Dest + bytes);
	}

	internal static unsafe void DestroyViewRangeTagged(View** first, View** last, std.view_allocator* allocator, std.true_type tag)
	{
	}
}
