/*
 * Provides raw-memory helpers for string, vector, iterator, locale-facet and number-formatting
 * structures, plus operations on an NWFView that drive a Windows Forms form. Every helper reads or
 * writes fields at fixed byte offsets. Narrow and wide strings keep their length at offset 16 and
 * capacity at offset 20; characters sit inline from offset 0 until capacity reaches a threshold,
 * after which offset 0 holds a heap pointer. Pair vectors keep first, last and end pointers at
 * offsets 0, 4 and 8 over 48-byte elements. View operations reach the form stored by
 * NWFViewSetForm at offset 16, items by id at 20, items by name at 24, a fallback item at 28 and
 * the current item at 32.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
  /// <summary>
  /// Returns a calloc'd copy of the null-terminated string at _Ptr, terminator included. The second
  /// and third parameters are never read. The caller receives the only pointer to the new buffer.
  /// </summary>
  internal unsafe static sbyte* MakeLocaleString(sbyte* _Ptr, sbyte* unusedPtr, _Cvtvec* cvtvec)
  {
    uint nume;
    sbyte* end = _Ptr;
    if (*_Ptr != 0)
    {
      do
      {
        end = end + 1;
      }
      while (*end != 0);
    }
    // The +1 counts the terminator, so "ab" gives end - _Ptr = 2 and nume = 3, and all three bytes
    // are copied.
    nume = unchecked((uint)checked((int)((long)end - (long)_Ptr + 1L)));
    sbyte* buffer = (sbyte*)calloc(nume, 1U);
    if (buffer == null)
    {
      // ThrowBadAlloc throws when calloc returns null, so the copy below never writes through null.
      ThrowBadAlloc();
    }
    if (0U < nume)
    {
      // Writing at _Ptr + offset lands at the same index in buffer, so only _Ptr needs to advance
      // in the loop.
      int offset = (int)((long)buffer - (long)_Ptr);
      do
      {
        *(sbyte*)(offset + (long)_Ptr) = *(sbyte*)_Ptr;
        nume -= 1U;
        _Ptr = _Ptr + 1;
      }
      while (nume > 0U);
    }
    return buffer;
  }

  /// <summary>
  /// Checks only the length field at offset 16; the character data is never read.
  /// </summary>
  internal unsafe static bool StringIsEmpty(std.@string* str)
  {
    return *(int*)((long)str + 16L) == 0;
  }

  internal unsafe static uint StringSize(std.@string* str)
  {
    return unchecked((uint)(*(int*)((long)str + 16L)));
  }

  /// <summary>
  /// With capacity 8 or more, offset 0 holds a heap pointer. Below that, up to 8 wide characters
  /// (16 bytes) sit inline starting at offset 0.
  /// </summary>
  internal unsafe static char* WideStringData(std.wstring* str)
  {
    char* data = (char*)str;
    if (8U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (char*)*(int*)str;
    }
    return data;
  }

  /// <summary>
  /// Same rule as WideStringData, but for one-byte characters the inline limit is 16.
  /// </summary>
  internal unsafe static sbyte* StringBufferData(std._String_val* str)
  {
    sbyte* data = (sbyte*)str;
    if (16U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (sbyte*)*(int*)str;
    }
    return data;
  }

  internal unsafe static sbyte* MoveChars(sbyte* _First1, sbyte* _First2, uint _Count)
  {
    return (sbyte*)memmove(_First1, _First2, _Count);
  }

  /// <summary>
  /// Counts bytes before the terminator, so an empty string gives 0. Unlike MakeLocaleString, it
  /// adds nothing for the terminator.
  /// </summary>
  internal unsafe static uint CharLength(sbyte* _First)
  {
    sbyte* end = _First;
    if (*_First != 0)
    {
      do
      {
        end = end + 1;
      }
      while (*end != 0);
    }
    return unchecked((uint)checked((int)((long)end - (long)_First)));
  }

  /// <summary>
  /// Measures the C string the same way as CharLength, then hands the pointer and its length to
  /// AssignStringChars.
  /// </summary>
  internal unsafe static std.@string* AssignString(std.@string* str, sbyte* _Ptr)
  {
    sbyte* end = _Ptr;
    if (*_Ptr != 0)
    {
      do
      {
        end = end + 1;
      }
      while (*end != 0);
    }
    int count = (int)((long)end - (long)_Ptr);
    return AssignStringChars(str, _Ptr, unchecked((uint)count));
  }

  internal unsafe static void DestroyStringValue(std.string_value* value)
  {
  }

  internal unsafe static void DestroyCharPointer(std.char_allocator* allocator, sbyte** _Ptr)
  {
  }

  /// <summary>
  /// The allocator argument is ignored; _Count goes to Deallocate unchanged as a byte count.
  /// </summary>
  internal unsafe static void DeallocateChars(std.char_allocator* allocator, sbyte* _Ptr, uint _Count)
  {
    Deallocate((void*)_Ptr, _Count);
  }

  /// <summary>
  /// Frees the heap buffer only when capacity is 16 or more. The size passed is capacity + 1 to
  /// include the terminator, so capacity 31 releases 32 bytes. The string is then reset to the
  /// empty inline state: length 0, capacity 15, first byte 0.
  /// </summary>
  internal unsafe static void TidyString(std.@string* str)
  {
    uint capacity = unchecked((uint)(*(int*)((long)str + 20L)));
    if (16U <= capacity)
    {
      Deallocate((void*)*(int*)str, capacity + 1U);
    }
    *(int*)((long)str + 16L) = 0;
    *(int*)((long)str + 20L) = 15;
    *(sbyte*)str = 0;
  }

  internal unsafe static std.char_allocator* ForwardCharAllocator(std.char_allocator* allocator)
  {
    return allocator;
  }

  internal unsafe static void AssignChar(sbyte* _Left, sbyte* _Right)
  {
    *_Left = *_Right;
  }

  /// <summary>
  /// Writes the same empty state as TidyString but frees nothing. Any heap buffer the string
  /// pointed to is no longer reachable through it afterwards.
  /// </summary>
  internal unsafe static void InitializeString(std.@string* str)
  {
    *(int*)((long)str + 16L) = 0;
    *(int*)((long)str + 20L) = 15;
    *(sbyte*)str = 0;
  }

  internal unsafe static void DestroyExceptionPtr(std.exception_ptr* exceptionPtr)
  {
    // Releases the exception_ptr through the runtime helper; no fields are touched directly.
    __ExceptionPtrDestroy(exceptionPtr);
  }

  [SpecialName]
  internal unsafe static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* exceptionPtr, std.exception_ptr* _Rhs)
  {
    // Copies through the runtime helper and returns the target, so assignments can be chained.
    __ExceptionPtrCopy(exceptionPtr, _Rhs);
    return exceptionPtr;
  }

  /// <summary>
  /// Zeroes the target's first word and ignores other, so the target is never linked to other's
  /// data.
  /// </summary>
  [SpecialName]
  internal unsafe static std._Container_base12* AssignContainerBase(std._Container_base12* container, std._Container_base12* other)
  {
    *(int*)container = 0;
    return container;
  }

  /// <summary>
  /// Copies the parent's first word into the iterator. A null parent leaves the iterator unchanged.
  /// </summary>
  internal unsafe static void AdoptIterator(std._Iterator_base12* iterator, std._Container_base12* _Parent)
  {
    if (_Parent != null)
    {
      *(int*)iterator = *(int*)_Parent;
    }
  }

  [SpecialName]
  internal unsafe static std.empty_base* AssignEmptyBase(std.empty_base* target, std.empty_base* other)
  {
    return target;
  }

  /// <summary>
  /// Each GroupBox found is sent to the back of the z-order in enumeration order, so the last group
  /// box enumerated ends up rearmost. All other controls draw above the group boxes. The finally
  /// block disposes the enumerator whenever it implements IDisposable.
  /// </summary>
  internal static void SendGroupBoxesToBack(Control.ControlCollection controls)
  {
    IEnumerator enumerator = controls.GetEnumerator();
    try
    {
      while (enumerator.MoveNext())
      {
        GroupBox groupBox = enumerator.Current as GroupBox;
        if (groupBox != null)
        {
          groupBox.SendToBack();
        }
      }
    }
    finally
    {
      IDisposable disposable = enumerator as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
    }
  }

  internal unsafe static bool WideStringsEqual(std.wstring* _Left, std.wstring* _Right)
  {
    return WideStringEquals(_Left, _Right);
  }

  /// <summary>
  /// Both data pointers are resolved with the same 8-character inline rule as WideStringData.
  /// </summary>
  internal unsafe static bool WideStringEquals(std.wstring* str, std.wstring* _Right)
  {
    char* rightData = (char*)_Right;
    if (8U <= (uint)(*(int*)((long)_Right + 20L)))
    {
      rightData = (char*)*(int*)_Right;
    }
    char* leftData = (char*)str;
    if (8U <= (uint)(*(int*)((long)str + 20L)))
    {
      leftData = (char*)*(int*)str;
    }
    // Length is read from the left string only; the call to CompareWideChars compares it only after
    // the two lengths are proven equal.
    uint length = unchecked((uint)(*(int*)((long)str + 16L)));
    // The length check runs first, so CompareWideChars never reads past the end of the shorter
    // string.
    return *(int*)((long)_Right + 16L) == *(int*)((long)str + 16L) && CompareWideChars(leftData, rightData, length) == 0;
  }

  /// <summary>
  /// Two iterators differ exactly when their stored element pointers differ.
  /// </summary>
  internal unsafe static bool ConstIteratorsDiffer(std.wstring_pair_const_iterator* iterator, std.wstring_pair_const_iterator* other)
  {
    return *(int*)iterator != *(int*)other;
  }

  internal unsafe static std.wstring_pair* DereferenceIterator(std.wstring_pair_iterator* iterator)
  {
    return (std.wstring_pair*)*(int*)iterator;
  }

  /// <summary>
  /// Elements are 80 bytes, so _Pos 2 yields first + 160. No bound check is made, so _Pos must be
  /// below the element count.
  /// </summary>
  internal unsafe static GuidebookTabControlCreationInfo* TabInfoAt(std.tab_info_vector* vector, uint _Pos)
  {
    return (GuidebookTabControlCreationInfo*)(int)(_Pos * 80U + *(int*)vector);
  }

  /// <summary>
  /// Elements are 48 bytes, so _Pos 3 yields first + 144. There is no bound check.
  /// </summary>
  internal unsafe static std.wstring_pair* ElementAt(std.wstring_pair_vector* vector, uint _Pos)
  {
    return (std.wstring_pair*)(int)(_Pos * 48U + *(int*)vector);
  }

  internal unsafe static uint VectorSize(std.wstring_pair_vector* vector)
  {
    // Divides the byte distance from first to last by 48. For example, 144 bytes gives 3 elements.
    return unchecked((uint)((*(int*)((long)vector + 4L) - *(int*)vector) / 48));
  }

  /// <summary>
  /// The end iterator holds the last pointer at offset 4, one element past the final one.
  /// </summary>
  internal unsafe static std.wstring_pair_iterator* VectorEnd(std.wstring_pair_vector* vector, std.wstring_pair_iterator* result)
  {
    *(int*)result = *(int*)((long)vector + 4L);
    return result;
  }

  internal unsafe static std.wstring_pair_iterator* VectorBegin(std.wstring_pair_vector* vector, std.wstring_pair_iterator* result)
  {
    *(int*)result = *(int*)vector;
    return result;
  }

  internal unsafe static void DestroyVector(std.wstring_pair_vector* vector)
  {
    TidyPairVector(vector);
  }

  /// <summary>
  /// Takes all three pointers from _Right and zeroes them there, leaving _Right empty. Afterwards
  /// only the destination refers to the buffer.
  /// </summary>
  internal unsafe static std.wstring_pair_vector* MoveAssignVector(std.wstring_pair_vector* vector, std.wstring_pair_vector* _Right)
  {
    *(int*)vector = *(int*)_Right;
    *(int*)((long)vector + 4L) = *(int*)((long)_Right + 4L);
    *(int*)((long)vector + 8L) = *(int*)((long)_Right + 8L);
    *(int*)_Right = 0;
    *(int*)((long)_Right + 4L) = 0;
    *(int*)((long)_Right + 8L) = 0;
    return vector;
  }

  internal unsafe static bool ConstIteratorsEqual(std.wstring_pair_const_iterator* iterator, std.wstring_pair_const_iterator* other)
  {
    return *(int*)iterator == *(int*)other;
  }

  internal unsafe static std.wstring_pair* DereferenceConstIterator(std.wstring_pair_const_iterator* iterator)
  {
    return (std.wstring_pair*)*(int*)iterator;
  }

  /// <summary>
  /// Adds 48 bytes, which moves the iterator forward by exactly one pair.
  /// </summary>
  internal unsafe static std.wstring_pair_iterator* IncrementIterator(std.wstring_pair_iterator* iterator)
  {
    *(int*)iterator = *(int*)iterator + 48;
    return iterator;
  }

  /// <summary>
  /// Stores only the element pointer; _Pvector is never read.
  /// </summary>
  internal unsafe static std.wstring_pair_iterator* ConstructIterator(std.wstring_pair_iterator* iterator, std.wstring_pair* _Parg, std._Container_base0* _Pvector)
  {
    *(int*)iterator = (int)_Parg;
    return iterator;
  }

  /// <summary>
  /// Offset 4 holds the last pointer, the end of the used elements.
  /// </summary>
  internal unsafe static std.wstring_pair** LastPointer(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair**)((long)vectorData + 4L);
  }

  internal unsafe static std.wstring_pair** LastPointerConst(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair**)((long)vectorData + 4L);
  }

  /// <summary>
  /// Offset 0 holds the first element pointer.
  /// </summary>
  internal unsafe static std.wstring_pair** FirstPointer(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair**)vectorData;
  }

  internal unsafe static std.wstring_pair** FirstPointerConst(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair**)vectorData;
  }

  internal unsafe static std.wstring_pair_vector_val* VectorDataOf(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair_vector_val*)vectorData;
  }

  internal unsafe static std.wstring_pair_allocator* AllocatorOf(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair_allocator*)vectorData;
  }

  internal unsafe static GuidebookTabControlCreationInfo** FirstTabInfoPointer(std.tab_info_vector_alloc* vectorData)
  {
    return (GuidebookTabControlCreationInfo**)vectorData;
  }

  /// <summary>
  /// Same transfer as MoveAssignVector: _Right ends with all three pointers zero. The tag only
  /// selects this overload.
  /// </summary>
  internal unsafe static void MoveConstructVector(std.wstring_pair_vector* vector, std.wstring_pair_vector* _Right, std.true_type tag)
  {
    *(int*)vector = *(int*)_Right;
    *(int*)((long)vector + 4L) = *(int*)((long)_Right + 4L);
    *(int*)((long)vector + 8L) = *(int*)((long)_Right + 8L);
    *(int*)_Right = 0;
    *(int*)((long)_Right + 4L) = 0;
    *(int*)((long)_Right + 8L) = 0;
  }

  internal unsafe static std.wstring_pair_vector_val* PairSecond(std.wstring_pair_vector_pair* pair)
  {
    return (std.wstring_pair_vector_val*)pair;
  }

  internal unsafe static std.wstring_pair_allocator* PairFirst(std.wstring_pair_vector_pair* pair)
  {
    return (std.wstring_pair_allocator*)pair;
  }

  internal unsafe static void CopyConstIterator(std.wstring_pair_const_iterator* iterator, std.wstring_pair_const_iterator* other)
  {
  }

  /// <summary>
  /// Advances by one 48-byte pair, the same as IncrementIterator.
  /// </summary>
  internal unsafe static std.wstring_pair_const_iterator* IncrementConstIterator(std.wstring_pair_const_iterator* iterator)
  {
    *(int*)iterator = *(int*)iterator + 48;
    return iterator;
  }

  internal unsafe static std.wstring_pair_const_iterator* ConstructConstIterator(std.wstring_pair_const_iterator* iterator, std.wstring_pair* _Parg, std._Container_base0* _Pvector)
  {
    *(int*)iterator = (int)_Parg;
    return iterator;
  }

  /// <summary>
  /// Offset 8 holds the end of the reserved storage, not the end of the used elements.
  /// </summary>
  internal unsafe static std.wstring_pair** EndPointer(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair**)((long)vectorData + 8L);
  }

  internal unsafe static std.wstring_pair_vector_val* VectorDataOfConst(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair_vector_val*)vectorData;
  }

  internal unsafe static void CopyVectorData(std.wstring_pair_vector_alloc* vectorData, std.wstring_pair_vector_alloc* _Right)
  {
  }

  internal unsafe static void DestroyVectorData(std.wstring_pair_vector_alloc* vectorData)
  {
  }

  internal unsafe static std.tab_info_allocator* TabInfoAllocatorOf(std.tab_info_vector_alloc* vectorData)
  {
    return (std.tab_info_allocator*)vectorData;
  }

  /// <summary>
  /// Uses the reserved end at offset 8 instead of last at 4, so capacity is never below VectorSize.
  /// </summary>
  internal unsafe static uint VectorCapacity(std.wstring_pair_vector* vector)
  {
    return unchecked((uint)((*(int*)((long)vector + 8L) - *(int*)vector) / 48));
  }

  /// <summary>
  /// Converts an element count into bytes: 3 pairs release 144 bytes.
  /// </summary>
  internal unsafe static void DeallocateElements(std.wstring_pair_allocator* allocator, std.wstring_pair* _Ptr, uint _Count)
  {
    Deallocate(_Ptr, _Count * 48U);
  }

  internal unsafe static std.wstring_pair_vector_val* PairSecondConst(std.wstring_pair_vector_pair* pair)
  {
    return (std.wstring_pair_vector_val*)pair;
  }

  internal unsafe static std.wstring_pair** EndPointerConst(std.wstring_pair_vector_alloc* vectorData)
  {
    return (std.wstring_pair**)((long)vectorData + 8L);
  }

  internal unsafe static std.tab_info_allocator* TabInfoAllocatorOfPair(std.tab_info_vector_pair* pair)
  {
    return (std.tab_info_allocator*)pair;
  }

  /// <summary>
  /// Simply the negation of WideStringEqualsChars.
  /// </summary>
  internal unsafe static bool WideStringNotEqual(std.wstring* _Left, char* _Right)
  {
    return !WideStringEqualsChars(_Left, _Right);
  }

  internal unsafe static std.wstring_pair_vector_val* ForwardVectorValue(std.wstring_pair_vector_val* _Val)
  {
    return _Val;
  }

  internal unsafe static std.wstring_pair_allocator* ForwardAllocator(std.wstring_pair_allocator* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Zeroing all three pointers gives an empty vector with no storage. The allocator argument is
  /// not stored anywhere.
  /// </summary>
  internal unsafe static std.wstring_pair_vector_alloc* ConstructVectorData(std.wstring_pair_vector_alloc* vectorData, std.wstring_pair_allocator* _Al)
  {
    *(int*)vectorData = 0;
    *(int*)((long)vectorData + 4L) = 0;
    *(int*)((long)vectorData + 8L) = 0;
    return vectorData;
  }

  internal unsafe static std.wstring_pair_vector* MoveVector(std.wstring_pair_vector* _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.wstring_pair_allocator* ForwardAllocatorReference(std.wstring_pair_allocator* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Produces the same empty state as ConstructVectorData; the tag and allocator are ignored.
  /// </summary>
  internal unsafe static std.wstring_pair_vector_pair* ConstructCompressedPair(std.wstring_pair_vector_pair* pair, std._One_then_variadic_args_t tag, std.wstring_pair_allocator* _Val1)
  {
    *(int*)pair = 0;
    *(int*)((long)pair + 4L) = 0;
    *(int*)((long)pair + 8L) = 0;
    return pair;
  }

  internal unsafe static std.wstring_pair_vector_val* ConstructVectorValue(std.wstring_pair_vector_val* value)
  {
    *(int*)value = 0;
    *(int*)((long)value + 4L) = 0;
    *(int*)((long)value + 8L) = 0;
    return value;
  }

  internal unsafe static std.wstring_pair* ForwardElement(std.wstring_pair* _Ptr)
  {
    return _Ptr;
  }

  internal unsafe static void CopyContainerBase(std._Container_base0* container, std._Container_base0* other)
  {
  }

  /// <summary>
  /// Passes the right string's data and its length from offset 16, so embedded terminators are
  /// copied as well. The self-assignment check exists only in AssignWideStringChecked.
  /// </summary>
  internal unsafe static std.wstring* AssignWideString(std.wstring* str, std.wstring* _Right)
  {
    char* rightData = (char*)_Right;
    if (8U <= (uint)(*(int*)((long)_Right + 20L)))
    {
      rightData = (char*)*(int*)_Right;
    }
    return AssignWideStringChars(str, rightData, unchecked((uint)(*(int*)((long)_Right + 16L))));
  }

  internal unsafe static std.wstring* CopyAssignWideString(std.wstring* str, std.wstring* _Right)
  {
    return AssignWideString(str, _Right);
  }

  internal unsafe static std.wstring* ForwardWideString(std.wstring* _Val)
  {
    return _Val;
  }

  internal unsafe static void SwapAllocators(std.wchar_allocator_alternate* left, std.wchar_allocator_alternate* right, std.false_type tag)
  {
  }

  internal unsafe static void SwapAllocators(std.wchar_allocator_alternate* _Left, std.wchar_allocator_alternate* _Right)
  {
  }

  internal unsafe static void ConstructStringAllocator(std.wstring_alloc* value, std.wchar_allocator_alternate* _Al)
  {
  }

  /// <summary>
  /// When str and _Right are the same object, nothing is copied. str is returned in both cases.
  /// </summary>
  internal unsafe static std.wstring* AssignWideStringChecked(std.wstring* str, std.wstring* _Right)
  {
    if (str != _Right)
    {
      char* rightData = (char*)_Right;
      if (8U <= (uint)(*(int*)((long)_Right + 20L)))
      {
        rightData = (char*)*(int*)_Right;
      }
      AssignWideStringCharsAlternate(str, rightData, unchecked((uint)(*(int*)((long)_Right + 16L))));
    }
    return str;
  }

  /// <summary>
  /// Forwards to the three-argument wcstok with null as the third argument.
  /// </summary>
  internal unsafe static char* wcstok(char* _String, char* _Delimiter)
  {
    return wcstok(_String, _Delimiter, null);
  }

  /// <summary>
  /// The iterator holds a raw pointer to the first character, whether that character is inline or
  /// on the heap.
  /// </summary>
  internal unsafe static std.wstring_const_iterator* WideStringBegin(std.wstring* str, std.wstring_const_iterator* result)
  {
    char* data = (char*)str;
    if (8U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (char*)*(int*)str;
    }
    *(int*)result = (int)data;
    return result;
  }

  internal unsafe static std.wstring_const_iterator* ConstructStringIterator(std.wstring_const_iterator* iterator, char* _Parg, std._Container_base0* _Pstring)
  {
    *(int*)iterator = (int)_Parg;
    return iterator;
  }

  /// <summary>
  /// Adds length × 2 bytes to the data pointer. A length of 5 gives data + 10, one past the last
  /// character.
  /// </summary>
  internal unsafe static std.wstring_const_iterator* WideStringEnd(std.wstring* str, std.wstring_const_iterator* result)
  {
    char* data = (char*)str;
    if (8U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (char*)*(int*)str;
    }
    *(int*)result = (int)(*(int*)((long)str + 16L) * 2L + (long)data);
    return result;
  }

  internal unsafe static std.wstring_iterator* ConstructMutableStringIterator(std.wstring_iterator* iterator, char* _Parg, std._Container_base0* _Pstring)
  {
    *(int*)iterator = (int)_Parg;
    return iterator;
  }

  internal unsafe static void CopyMutableStringIterator(std.wstring_iterator* iterator, std.wstring_iterator* other)
  {
  }

  internal unsafe static char* ForwardWideChars(char* _Ptr)
  {
    return _Ptr;
  }

  internal unsafe static bool TryConvertToString(int* arg, std.wstring* result)
  {
    return TryConvertIntToString(arg, result);
  }

  /// <summary>
  /// Begin goes to offset 0 and end to offset 4. AssignRangeToString later reads them back in that
  /// order.
  /// </summary>
  internal unsafe static boost.detail.lexical_ostream_limited_src* ConstructCharRange(boost.detail.lexical_ostream_limited_src* range, char* begin, char* end)
  {
    *(int*)range = (int)begin;
    *(int*)((long)range + 4L) = (int)end;
    return range;
  }

  internal unsafe static bool WriteInteger(boost.detail.lexical_istream_limited_src* stream, int n)
  {
    return WriteSignedInteger(stream, n);
  }

  /// <summary>
  /// The stream's finish pointer is at offset 200 and its start at 196, as read here and by
  /// RangeStart.
  /// </summary>
  internal unsafe static char* RangeFinish(boost.detail.lexical_istream_limited_src* stream)
  {
    return (char*)*(int*)((long)stream + 200L);
  }

  internal unsafe static char* RangeStart(boost.detail.lexical_istream_limited_src* stream)
  {
    return (char*)*(int*)((long)stream + 196L);
  }

  /// <summary>
  /// Makes the get area span s to s + n characters, with n doubled into bytes: n = 4 ends at s + 8.
  /// The same stream is returned, viewed as its base.
  /// </summary>
  internal unsafe static std.wstreambuf_base* WriteChars(boost.detail.basic_pointerbuf* stream, char* s, long n)
  {
    SetGetArea((std.wstreambuf*)stream, s, s, (char*)(int)(n * 2L + (long)s));
    return (std.wstreambuf_base*)stream;
  }

  /// <summary>
  /// Always returns true; the result of the assignment is never checked.
  /// </summary>
  internal unsafe static bool AssignRangeToString(boost.detail.lexical_ostream_limited_src* range, std.wstring* str)
  {
    AssignWideStringRange(str, (char*)*(int*)range, (char*)*(int*)((long)range + 4L));
    return true;
  }

  /// <summary>
  /// Stores the value at offset 0 and the finish pointer at 4. The two short fields at 8 and 10
  /// both get 48, the code of the character '0'.
  /// </summary>
  internal unsafe static boost.detail.lcast_put_unsigned* ConstructUnsignedWriter(boost.detail.lcast_put_unsigned* writer, uint n_param, char* finish)
  {
    *(int*)writer = unchecked((int)n_param);
    *(int*)((long)writer + 4L) = (int)finish;
    *(short*)((long)writer + 8L) = 48;
    *(short*)((long)writer + 10L) = 48;
    return writer;
  }

  internal unsafe static char* ConvertUnsigned(boost.detail.lcast_put_unsigned* writer)
  {
    // ConvertUnsignedDigit writes one digit per call, moving the finish pointer backwards, and
    // returns false once done; the loop body is empty on purpose.
    while (ConvertUnsignedDigit(writer))
    {
    }
    // Returns the finish pointer after the loop ends, which is where the last written digit sits.
    return (char*)*(int*)((long)writer + 4L);
  }

  /// <summary>
  /// A value of -42 gives 42. For int.MinValue under unchecked arithmetic, the negation wraps back
  /// to int.MinValue, and the uint cast yields 2147483648, the correct magnitude.
  /// </summary>
  internal static uint UnsignedAbs(int value)
  {
    int magnitude = ((value < 0) ? (-value) : value);
    return unchecked((uint)magnitude);
  }

  /// <summary>
  /// Supplies a default true_type tag to pick the ReplaceWideStringRange overload.
  /// </summary>
  internal unsafe static std.wstring* ReplaceRange(std.wstring* str, std.wstring_iterator _First, std.wstring_iterator _Last, char* _First2, char* _Last2)
  {
    std.true_type tag = default(std.true_type);
    return ReplaceWideStringRange(str, _First, _Last, _First2, _Last2, tag);
  }

  internal unsafe static char* ForwardSourceChars(char* _Src)
  {
    return _Src;
  }

  /// <summary>
  /// The byte difference shifted right by one gives a count of 2-byte characters: pointers 10 bytes
  /// apart give 5. A negative result means iterator comes before other.
  /// </summary>
  internal unsafe static int IteratorDistance(std.wstring_iterator* iterator, std.wstring_iterator* other)
  {
    return (*(int*)iterator - *(int*)other) >> 1;
  }

  /// <summary>
  /// Uses the same inline-or-heap resolution as WideStringBegin but returns a mutable iterator.
  /// </summary>
  internal unsafe static std.wstring_iterator* WideStringMutableBegin(std.wstring* str, std.wstring_iterator* result)
  {
    char* data = (char*)str;
    if (8U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (char*)*(int*)str;
    }
    *(int*)result = (int)data;
    return result;
  }

  internal unsafe static std.wstring_iterator* WideStringBegin(std.wstring* str, std.wstring_iterator* result)
  {
    char* data = (char*)str;
    if (8U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (char*)*(int*)str;
    }
    *(int*)result = (int)data;
    return result;
  }

  internal unsafe static std.wchar_allocator* ForwardStringAllocator(std.wchar_allocator* _Val)
  {
    return _Val;
  }

  internal unsafe static char* ForwardChars(char* _Ptr)
  {
    return _Ptr;
  }

  /// <summary>
  /// The decimal point is stored as a UTF-16 code unit at offset 12.
  /// </summary>
  internal unsafe static char GetDecimalPoint(std.numpunct* numpunct)
  {
    return unchecked((char)(*(ushort*)((long)numpunct + 12L)));
  }

  /// <summary>
  /// The thousands separator is stored as a UTF-16 code unit at offset 14.
  /// </summary>
  internal unsafe static char GetThousandsSeparator(std.numpunct* numpunct)
  {
    return unchecked((char)(*(ushort*)((long)numpunct + 14L)));
  }

  /// <summary>
  /// Passes the pointers at offsets 8, 16 and 20 to free; the facet itself is not released here.
  /// </summary>
  internal unsafe static void FreeLocaleInfo(std.numpunct* numpunct)
  {
    free((void*)*(int*)((long)numpunct + 8L));
    free((void*)*(int*)((long)numpunct + 16L));
    free((void*)*(int*)((long)numpunct + 20L));
  }

  /// <summary>
  /// The C string's length excludes its terminator. The stored string supplies its own length from
  /// offset 16, and both ranges go to CompareCharRanges.
  /// </summary>
  internal unsafe static int CompareString(std.@string* str, sbyte* _Ptr)
  {
    sbyte* end = _Ptr;
    if (*_Ptr != 0)
    {
      do
      {
        end = end + 1;
      }
      while (*end != 0);
    }
    int length = (int)((long)end - (long)_Ptr);
    sbyte* data = (sbyte*)str;
    if (16U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (sbyte*)*(int*)str;
    }
    return CompareCharRanges(data, unchecked((uint)(*(int*)((long)str + 16L))), _Ptr, unchecked((uint)length));
  }

  /// <summary>
  /// A count of zero returns 0 at once. Bytes are compared as unsigned values, so 0x80 sorts after
  /// 0x41 and yields 1, even though the signed bytes would order the other way. The result is -1, 0
  /// or 1 at the first difference.
  /// </summary>
  internal unsafe static int CompareChars(sbyte* _First1, sbyte* _First2, uint _Count)
  {
    if (0U >= _Count)
    {
      return 0;
    }
    // Adding offset to current reaches the matching byte of _First1, so one pointer drives both
    // sequences.
    int offset = (int)((long)_First1 - (long)_First2);
    sbyte* current = _First2;
    for (uint remaining = _Count; remaining > 0U; remaining -= 1U)
    {
      byte left = unchecked((byte)(*(sbyte*)(offset + (long)current)));
      byte right = unchecked((byte)(*current));
      if ((uint)left < (uint)right)
      {
        return -1;
      }
      if ((uint)left > (uint)right)
      {
        return 1;
      }
      current++;
    }
    return 0;
  }

  /// <summary>
  /// Each side uses its own 16-byte inline rule and its own length, so strings of different lengths
  /// are handled by CompareCharRanges.
  /// </summary>
  internal unsafe static int CompareString(std.@string* str, std.@string* _Right)
  {
    sbyte* rightData = (sbyte*)_Right;
    if (16U <= (uint)(*(int*)((long)_Right + 20L)))
    {
      rightData = (sbyte*)*(int*)_Right;
    }
    sbyte* leftData = (sbyte*)str;
    if (16U <= (uint)(*(int*)((long)str + 20L)))
    {
      leftData = (sbyte*)*(int*)str;
    }
    return CompareCharRanges(leftData, unchecked((uint)(*(int*)((long)str + 16L))), rightData, unchecked((uint)(*(int*)((long)_Right + 16L))));
  }

  internal unsafe static void DestroyException(std.exception* exception)
  {
  }

  /// <summary>
  /// Stores whatever InitializeLocale(true) returns at offset 4; offset 0 is left as it is.
  /// </summary>
  internal unsafe static std.locale* ConstructLocale(std.locale* locale)
  {
    *(int*)((long)locale + 4L) = (int)InitializeLocale(true);
    return locale;
  }

  /// <summary>
  /// Returns data + _Off with no bound check against the length.
  /// </summary>
  internal unsafe static sbyte* CharAt(std.@string* str, uint _Off)
  {
    sbyte* data = (sbyte*)str;
    if (16U <= (uint)(*(int*)((long)str + 20L)))
    {
      data = (sbyte*)*(int*)str;
    }
    return (int)_Off + data;
  }

  internal unsafe static std._Facet_base** ForwardFacet(std._Facet_base** _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.facet_compressed_pair* ConstructFacetHolder(std.facet_compressed_pair* holder, std._Zero_then_variadic_args_t tag, std._Facet_base** facet)
  {
    *(int*)holder = *(int*)facet;
    return holder;
  }

  internal unsafe static std.facet_unique_ptr_base* ConstructFacetPointer(std.facet_unique_ptr_base* holder, std._Facet_base* _Ptr)
  {
    *(int*)holder = (int)_Ptr;
    return holder;
  }

  internal unsafe static std.facet_unique_ptr* ConstructOwnedFacet(std.facet_unique_ptr* holder, std._Facet_base* _Ptr)
  {
    *(int*)holder = (int)_Ptr;
    return holder;
  }

  internal unsafe static std.facet_default_delete* FacetDeleterOf(std.facet_compressed_pair* holder)
  {
    return (std.facet_default_delete*)holder;
  }

  internal unsafe static std.facet_default_delete* FacetDeleterOfPointer(std.facet_unique_ptr_base* holder)
  {
    return (std.facet_default_delete*)holder;
  }

  internal unsafe static std._Facet_base** FacetPointerOf(std.facet_compressed_pair* holder)
  {
    return (std._Facet_base**)holder;
  }

  internal unsafe static std._Facet_base** FacetPointerOfPointer(std.facet_unique_ptr_base* holder)
  {
    return (std._Facet_base**)holder;
  }

  internal unsafe static std._Facet_base* GetFacet(std.facet_unique_ptr* holder)
  {
    return (std._Facet_base*)*(int*)holder;
  }

  internal unsafe static std._Facet_base** FacetPointerOfConst(std.facet_compressed_pair* holder)
  {
    return (std._Facet_base**)holder;
  }

  internal unsafe static std._Facet_base** FacetPointerOfPointerConst(std.facet_unique_ptr_base* holder)
  {
    return (std._Facet_base**)holder;
  }

  /// <summary>
  /// Hands back the stored facet pointer and zeroes the holder, so the holder no longer refers to
  /// the facet and ownership passes to the caller.
  /// </summary>
  internal unsafe static std._Facet_base* ReleaseFacet(std.facet_unique_ptr* holder)
  {
    int result = *(int*)holder;
    *(int*)holder = 0;
    return (std._Facet_base*)result;
  }

  internal unsafe static std.char_allocator* ForwardCharAllocatorReference(std.char_allocator* _Arg)
  {
    return _Arg;
  }

  internal unsafe static std._String_val* ForwardStringBuffer(std._String_val* _Val)
  {
    return _Val;
  }

  internal unsafe static std.@string* ForwardString(std.@string* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Passes the arguments unchanged to SendMessageW and returns its result.
  /// </summary>
  internal unsafe static int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
  {
    return SendMessageW(hWnd, Msg, wParam, lParam);
  }

  /// <summary>
  /// Behaves the same as SendGroupBoxesToBack: group boxes are pushed behind the other controls,
  /// and the enumerator is disposed in finally.
  /// </summary>
  internal static void SendGroupBoxesToBackOfView(Control.ControlCollection controls)
  {
    IEnumerator enumerator = controls.GetEnumerator();
    try
    {
      while (enumerator.MoveNext())
      {
        GroupBox groupBox = enumerator.Current as GroupBox;
        if (groupBox != null)
        {
          groupBox.SendToBack();
        }
      }
    }
    finally
    {
      IDisposable disposable = enumerator as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
    }
  }

  internal unsafe static bool TryConvertToStringAlternate(int* arg, std.wstring* result)
  {
    return TryConvertIntToStringAlternate(arg, result);
  }

  internal unsafe static bool WriteIntegerAlternate(boost.detail.lexical_istream_limited_src* stream, int n)
  {
    return WriteSignedIntegerAlternate(stream, n);
  }

  /// <summary>
  /// Writes the same layout as ConstructUnsignedWriter: value at 0, finish pointer at 4, and 48 in
  /// both short fields.
  /// </summary>
  internal unsafe static boost.detail.lcast_put_unsigned_alternate* ConstructUnsignedWriterAlternate(boost.detail.lcast_put_unsigned_alternate* writer, uint n_param, char* finish)
  {
    *(int*)writer = unchecked((int)n_param);
    *(int*)((long)writer + 4L) = (int)finish;
    *(short*)((long)writer + 8L) = 48;
    *(short*)((long)writer + 10L) = 48;
    return writer;
  }

  /// <summary>
  /// Repeats the digit step until ConvertUnsignedDigitAlternate returns false, then returns the
  /// finish pointer at offset 4.
  /// </summary>
  internal unsafe static char* ConvertUnsignedAlternate(boost.detail.lcast_put_unsigned_alternate* writer)
  {
    while (ConvertUnsignedDigitAlternate(writer))
    {
    }
    return (char*)*(int*)((long)writer + 4L);
  }

  /// <summary>
  /// Same arithmetic as UnsignedAbs; int.MinValue maps to 2147483648 under unchecked arithmetic.
  /// </summary>
  internal static uint UnsignedAbsAlternate(int value)
  {
    int magnitude = ((value < 0) ? (-value) : value);
    return unchecked((uint)magnitude);
  }

  /// <summary>
  /// Only stores the template pointer at offset 8; nothing else is updated.
  /// </summary>
  internal unsafe static void NWFViewSetScreenTemplate(NWFView* view, ScreenTemplate* screenTemplate)
  {
    *(int*)((long)view + 8L) = (int)screenTemplate;
  }

  /// <summary>
  /// The form must be stored first because the handle is read through the same root. Reading Handle
  /// creates the window handle if it does not exist yet. The handle value is then passed to
  /// ViewSetWindow as an int.
  /// </summary>
  internal unsafe static void NWFViewSetForm(NWFView* view, NWFMainForm form)
  {
    FormRoot* formRoot = (FormRoot*)((long)view + 16L);
    AssignFormRoot(formRoot, form);
    IntPtr handle = DereferenceFormRoot(formRoot).Handle;
    ViewSetWindow((View*)view, handle.ToInt32());
  }

  internal unsafe static NWFMainForm NWFViewGetForm(NWFView* view)
  {
    return GetFormRoot((FormRoot*)((int*)view + 16L / 4L));
  }

  /// <summary>
  /// Reads the item root at offset 32, which NWFViewSetCurrentItem fills.
  /// </summary>
  internal unsafe static NWFViewItem NWFViewGetCurrentItem(NWFView* view)
  {
    return GetItemRoot((ItemRoot*)((int*)view + 32L / 4L));
  }

  /// <summary>
  /// An unknown id does not give null. It falls back to the item held at offset 28, so every
  /// NWFViewGetItem caller gets that item in that case.
  /// </summary>
  internal unsafe static NWFViewItem NWFViewGetItem(NWFView* view, int id)
  {
    Dictionary<int, NWFViewItem> items = GetItemsByIdRoot((ItemsByIdRoot*)((int*)view + 20L / 4L));
    NWFViewItem item = null;
    if (items.TryGetValue(id, out item))
    {
      return item;
    }
    return GetItemRoot((ItemRoot*)((int*)view + 28L / 4L));
  }

  internal unsafe static void NWFViewShow(NWFView* view, [MarshalAs(UnmanagedType.U1)] bool showIt)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).Visible = showIt;
  }

  internal unsafe static void NWFViewActivate(NWFView* view)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).Activate();
  }

  internal unsafe static void NWFViewFocus(NWFView* view)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).Focus();
  }

  /// <summary>
  /// Makes two passes in dictionary enumeration order: first for an item with flag 4096, then for
  /// one with 131072. The first match wins. If neither flag is set on any item, focus and the
  /// current item stay unchanged.
  /// </summary>
  internal unsafe static void NWFViewSetInitialFocus(NWFView* view)
  {
    Dictionary<int, NWFViewItem> items = GetItemsByIdRoot((ItemsByIdRoot*)((int*)view + 20L / 4L));
    NWFViewItem item = null;
    foreach (KeyValuePair<int, NWFViewItem> entry in items)
    {
      if ((entry.Value.getFlags() & 4096) != 0)
      {
        item = entry.Value;
        break;
      }
    }
    if (item == null)
    {
      foreach (KeyValuePair<int, NWFViewItem> entry in items)
      {
        if ((entry.Value.getFlags() & 131072) != 0)
        {
          item = entry.Value;
          break;
        }
      }
    }
    if (item != null)
    {
      // NWFViewSetCurrentItem records the current item before the form's active control is changed.
      NWFViewSetCurrentItem(view, item);
      NWFViewGetForm(view).ActiveControl = item.getControl();
    }
  }

  internal unsafe static void NWFViewEnable(NWFView* view, [MarshalAs(UnmanagedType.U1)] bool enable)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).Enabled = enable;
  }

  internal unsafe static void NWFViewSuspendDrawing(NWFView* view)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).suspendDrawing();
  }

  internal unsafe static void NWFViewResumeDrawing(NWFView* view)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).resumeDrawing();
  }

  /// <summary>
  /// Returns -1 when the converted name is missing or maps to a null item.
  /// </summary>
  internal unsafe static int NWFViewGetItemId(NWFView* view, std.wstring* itemName)
  {
    Dictionary<string, NWFViewItem> itemsByName = GetItemsByNameRoot((ItemsByNameRoot*)((int*)view + 24L / 4L));
    NWFViewItem item = null;
    if (itemsByName.TryGetValue(StringConverter.convert(itemName), out item) && item != null)
    {
      return item.getItemID();
    }
    return -1;
  }

  internal unsafe static int NWFViewGetItemCount(NWFView* view)
  {
    return GetItemsByIdRoot((ItemsByIdRoot*)((int*)view + 20L / 4L)).Count;
  }

  /// <summary>
  /// Looks the item up through NWFViewGetItem, so an unknown id reports the fallback item's flags.
  /// </summary>
  internal unsafe static uint NWFViewGetItemFlags(NWFView* view, int whichItem)
  {
    return NWFViewGetItem(view, whichItem).getFlags();
  }

  /// <summary>
  /// Application.Run blocks until the form closes. The method then always returns 0.
  /// </summary>
  internal unsafe static int NWFViewRun(NWFView* view)
  {
    NWFMainForm form = GetFormRoot((FormRoot*)((int*)view + 16L / 4L));
    Application.Run(form);
    return 0;
  }

  /// <summary>
  /// The form is hidden first because ShowDialog throws for a form that is already visible.
  /// parentView is never used, and the dialog result is discarded.
  /// </summary>
  internal unsafe static void NWFViewShowModal(NWFView* view, View* parentView)
  {
    FormRoot* formRoot = (FormRoot*)((long)view + 16L);
    DereferenceFormRoot(formRoot).Visible = false;
    DereferenceFormRoot(formRoot).ShowDialog();
  }

  internal unsafe static void NWFViewClose(NWFView* view)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).Close();
  }

  internal unsafe static void NWFViewSetTitle(NWFView* view, std.wstring* newTitle)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).Text = StringConverter.convert(newTitle);
  }

  /// <summary>
  /// TabStop is set to true before the control becomes active, so the form's focus can move to it.
  /// </summary>
  internal unsafe static void NWFViewClearFocus(NWFView* view)
  {
    Control noFocusControl = NWFViewGetForm(view).getNoFocusControl();
    noFocusControl.TabStop = true;
    NWFViewGetForm(view).ActiveControl = noFocusControl;
  }

  internal unsafe static void NWFViewGetWindowRect(NWFView* view, tagRECT* bounds)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).getWindowRect(bounds);
  }

  internal unsafe static void NWFViewSetWindowRect(NWFView* view, tagRECT* bounds)
  {
    DereferenceFormRoot((FormRoot*)((int*)view + 16L / 4L)).setWindowRect(bounds);
  }

  /// <summary>
  /// Uses NWFViewGetItem, so unknown ids report the fallback item's type.
  /// </summary>
  internal unsafe static int NWFViewGetItemType(NWFView* view, int itemNum)
  {
    return NWFViewGetItem(view, itemNum).getType();
  }

  internal unsafe static ScreenTemplateItem* NWFViewGetItemTemplate(NWFView* view, int itemNum)
  {
    return NWFViewGetItem(view, itemNum).getScreenTemplateItem();
  }

  internal unsafe static void NWFViewGetItemRect(NWFView* view, int itemNum, tagRECT* box)
  {
    NWFViewGetItem(view, itemNum).getRect(box);
  }

  /// <summary>
  /// The move is applied to whatever NWFViewGetItem returns, which is the fallback item when
  /// itemNum is not registered.
  /// </summary>
  internal unsafe static void NWFViewMoveItem(NWFView* view, int itemNum, tagRECT* newPosition)
  {
    NWFViewGetItem(view, itemNum).move(newPosition);
  }
}
