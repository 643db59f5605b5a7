// Stand-in for the MSVC C runtime, STL and boost pieces that Module1 calls, working on the x86
// layouts of stubs/std.cs over the low native heap (stubs/LowHeap.cs).
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  [DllImport("user32.dll")]
  internal unsafe static extern int SendMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

  internal unsafe static void* @new(uint n)
  {
    return LowHeap.allocate(n);
  }

  internal unsafe static void delete(void* p, uint n)
  {
    LowHeap.release(p);
  }

  internal unsafe static void* calloc(uint n, uint size)
  {
    // The real calloc returns null when n * size overflows or memory runs out. Here the checked
    // multiply throws OverflowException instead, and a full arena throws OutOfMemoryException.
    return LowHeap.allocate(checked(n * size));
  }

  internal unsafe static void free(void* p)
  {
    LowHeap.release(p);
  }

  internal unsafe static void* memmove(void* d, void* s, uint n)
  {
    byte* dest = (byte*)d;
    byte* src = (byte*)s;
    if (dest < src)
    {
      for (uint i = 0; i < n; i++) dest[i] = src[i];
    }
    else
    {
      for (uint i = n; i > 0; i--) dest[i - 1] = src[i - 1];
    }
    return d;
  }

  /// <summary>A block aligned to 32 bytes, with the raw block's address in the int before it.</summary>
  internal unsafe static void* AllocateAligned(uint bytes)
  {
    if (bytes > uint.MaxValue - 35U)
    {
      throw new OutOfMemoryException("bad array new length");
    }
    int raw = (int)@new(bytes + 35U);
    int aligned = (raw + 35) & ~31;
    ((int*)aligned)[-1] = raw;
    return (void*)aligned;
  }

  internal unsafe static void Deallocate(void* p, uint bytes)
  {
    if (bytes >= 4096U)
    {
      p = (void*)((int*)p)[-1];
    }
    delete(p, bytes);
  }

  internal static void ThrowBadAlloc()
  {
    throw new OutOfMemoryException("bad allocation");
  }

  /// <summary>
  /// The real runtime throws std::length_error here, std::bad_alloc in the method above and
  /// std::out_of_range in the one below. This stub throws managed exceptions instead.
  /// </summary>
  internal static void ThrowVectorTooLong()
  {
    throw new ArgumentException("vector<T> too long");
  }

  internal static void ThrowVectorSubscriptOutOfRange()
  {
    throw new ArgumentOutOfRangeException(null, "invalid vector<T> subscript");
  }

  private unsafe static void* allocateBytes(uint bytes)
  {
    return bytes >= 4096U ? AllocateAligned(bytes) : @new(bytes);
  }

  /// <summary>
  /// basic_string::assign(ptr, n) for chars of charSize bytes: 16 bytes are held inline, more in a
  /// heap block. The source may lie inside the string itself. Narrow and wide strings share the
  /// layout of std.wstring.
  /// </summary>
  private unsafe static void assignChars(std.wstring* s, void* p, uint n, uint charSize)
  {
    uint inlineChars = 16U / charSize;
    uint capacity = s->_Myres < inlineChars ? inlineChars - 1U : s->_Myres;
    if (n > capacity)
    {
      // The real string grows to at least one and a half times its old capacity. This stub takes
      // only n with the low bits set. For example, a wide string holding 7 chars that gets 10 has
      // capacity 10 | 7 = 15, so each later growth reallocates again.
      uint newCapacity = n | (inlineChars - 1U);
      void* buffer = allocateBytes((newCapacity + 1U) * charSize);
      memmove(buffer, p, n * charSize);
      if (s->_Myres >= inlineChars)
      {
        Deallocate((void*)*(int*)s, (s->_Myres + 1U) * charSize);
      }
      *(int*)s = (int)buffer;
      s->_Myres = newCapacity;
    }
    else
    {
      s->_Myres = capacity;
      memmove(s->_Myres >= inlineChars ? (void*)*(int*)s : s, p, n * charSize);
    }
    s->_Mysize = n;
    byte* end = (s->_Myres >= inlineChars ? (byte*)*(int*)s : (byte*)s) + n * charSize;
    for (uint i = 0; i < charSize; i++)
    {
      end[i] = 0;
    }
  }

  /// <summary>wstring::assign(ptr, n).</summary>
  internal unsafe static std.wstring* AssignWideStringChars(std.wstring* s, char* p, uint n)
  {
    assignChars(s, p, n, 2U);
    return s;
  }

  internal unsafe static std.wstring* AssignWideStringCharsAlternate(std.wstring* s, char* p, uint n)
  {
    return AssignWideStringChars(s, p, n);
  }

  /// <summary>string::assign(ptr, n).</summary>
  internal unsafe static std.@string* AssignStringChars(std.@string* s, sbyte* p, uint n)
  {
    assignChars((std.wstring*)s, p, n, 1U);
    return s;
  }

  internal unsafe static int CompareWideChars(char* a, char* b, uint n)
  {
    for (uint i = 0; i < n; i++)
    {
      if (a[i] != b[i]) return a[i] < b[i] ? -1 : 1;
    }
    return 0;
  }

  internal unsafe static bool WideStringEqualsChars(std.wstring* left, char* right)
  {
    uint length = 0;
    while (right[length] != '\0') length++;
    return left->_Mysize == length && CompareWideChars(WideStringData(left), right, length) == 0;
  }

  internal unsafe static int CompareCharRanges(sbyte* left, uint leftLength, sbyte* right, uint rightLength)
  {
    int result = CompareChars(left, right, leftLength < rightLength ? leftLength : rightLength);
    if (result != 0) return result;
    return leftLength < rightLength ? -1 : (leftLength > rightLength ? 1 : 0);
  }

  internal unsafe static std.wstring* AssignWideStringRange(std.wstring* s, char* first, char* last)
  {
    return AssignWideStringChars(s, first, (uint)(last - first));
  }

  /// <summary>wstring::replace(first, last, f2, l2).</summary>
  internal unsafe static std.wstring* ReplaceWideStringRange(std.wstring* s, std.wstring_iterator first, std.wstring_iterator last, char* first2, char* last2, std.true_type tag)
  {
    string text = StringConverter.convert(s);
    int offset = (int)((char*)first.ptr - WideStringData(s));
    string replaced = text.Substring(0, offset) + new string(first2, 0, (int)(last2 - first2))
      + text.Substring(offset + (int)((char*)last.ptr - (char*)first.ptr));
    StringConverter.assign(s, replaced);
    return s;
  }

  internal unsafe static void TidyWideString(std.wstring* s)
  {
    if (s->_Myres >= 8U)
    {
      Deallocate((void*)*(int*)s, (s->_Myres + 1U) * 2U);
    }
    s->_Mysize = 0;
    s->_Myres = 7;
    *(char*)s = '\0';
  }

  internal unsafe static void TidyPairVector(std.wstring_pair_vector* vector)
  {
    if (vector->first == 0) return;
    for (int element = vector->first; element != vector->last; element += 48)
    {
      TidyWideString(&((std.wstring_pair*)element)->first);
      TidyWideString(&((std.wstring_pair*)element)->second);
    }
    Deallocate((void*)vector->first, (uint)(vector->end - vector->first) / 48U * 48U);
    vector->first = vector->last = vector->end = 0;
  }

  internal unsafe static std.wstring* AllocateWideStrings(std.wstring_allocator* al, uint n)
  {
    return (std.wstring*)allocateBytes(n * 24U);
  }

  /// <summary>Moves wide strings into raw storage; the sources are left empty.</summary>
  internal unsafe static std.wstring* UninitializedMoveWideStrings(std.wstring* first, std.wstring* last, std.wstring* dest, std.wstring_allocator* al)
  {
    for (; first != last; first++, dest++)
    {
      *dest = *first;
      first->_Mysize = 0;
      first->_Myres = 7;
      *(char*)first = '\0';
    }
    return dest;
  }

  /// <summary>vector&lt;View*&gt;::emplace_back, growing the buffer when it is full.</summary>
  internal unsafe static void ViewVectorEmplaceBack(std.view_vector* vector, View** val)
  {
    if (ViewVectorHasUnusedCapacity(vector))
    {
      *(int*)vector->last = *(int*)val;
      vector->last += 4;
      return;
    }
    uint size = ViewVectorSize(vector);
    uint capacity = ViewVectorCalculateGrowth(vector, size + 1U);
    View** buffer = AllocateViews((std.view_allocator*)vector, capacity);
    ViewVectorMoveIfNoexcept(vector, (View**)vector->first, (View**)vector->last, buffer);
    *(int*)((byte*)buffer + size * 4U) = *(int*)val;
    ViewVectorChangeArray(vector, buffer, size + 1U, capacity);
  }

  [ThreadStatic]
  private static IntPtr tokenContext;

  /// <summary>wcstok with a context pointer; a null context uses the thread's own.</summary>
  internal unsafe static char* wcstok(char* s, char* delim, char** ctx)
  {
    char* threadContext = (char*)tokenContext;
    if (ctx == null) ctx = &threadContext;
    if (s == null) s = *ctx;
    char* token = null;
    if (s != null)
    {
      while (*s != '\0' && isDelimiter(*s, delim)) s++;
      if (*s != '\0')
      {
        token = s;
        while (*s != '\0' && !isDelimiter(*s, delim)) s++;
        if (*s != '\0') *s++ = '\0';
      }
    }
    *ctx = s;
    tokenContext = (IntPtr)threadContext;
    return token;
  }

  private unsafe static bool isDelimiter(char c, char* delim)
  {
    for (; *delim != '\0'; delim++)
    {
      if (*delim == c) return true;
    }
    return false;
  }

  /// <summary>An exception_ptr holds a GCHandle to the exception; each copy has its own handle.</summary>
  internal unsafe static void __ExceptionPtrDestroy(std.exception_ptr* p)
  {
    if (p->handle != 0)
    {
      GCHandle.FromIntPtr(new IntPtr(p->handle)).Free();
      p->handle = 0;
    }
  }

  internal unsafe static void __ExceptionPtrCopy(std.exception_ptr* d, std.exception_ptr* s)
  {
    if (d == s) return;
    __ExceptionPtrDestroy(d);
    if (s->handle != 0)
    {
      object target = GCHandle.FromIntPtr(new IntPtr(s->handle)).Target;
      // A real std::exception_ptr copy shares one reference-counted exception object. Here each
      // copy allocates its own GCHandle to the same target, and that handle is freed only when
      // this copy is destroyed.
      d->handle = GCHandle.ToIntPtr(GCHandle.Alloc(target)).ToInt32();
    }
  }

  private static int globalLocale;

  /// <summary>locale::_Init: the one global locale implementation; +4 is its reference count.</summary>
  internal unsafe static void* InitializeLocale(bool incref)
  {
    if (globalLocale == 0)
    {
      // The real locale::_Init builds an implementation holding facet tables. This stub's is 8
      // bytes with only the reference count at +4, and it holds no facets.
      globalLocale = (int)@new(8U);
      *(int*)(globalLocale + 4) = 1;
    }
    if (incref)
    {
      *(int*)(globalLocale + 4) += 1;
    }
    return (void*)globalLocale;
  }

  internal unsafe static void SetGetArea(std.wstreambuf* sb, char* first, char* next, char* last)
  {
    sb->first = (int)first;
    sb->next = (int)next;
    sb->last = (int)last;
  }

  /// <summary>lexical_cast&lt;wstring&gt;(int): the digits are written into a buffer on the low heap.</summary>
  internal unsafe static bool TryConvertIntToString(int* arg, std.wstring* result)
  {
    boost.detail.lexical_istream_limited_src* stream = (boost.detail.lexical_istream_limited_src*)@new((uint)sizeof(boost.detail.lexical_istream_limited_src));
    boost.detail.lexical_ostream_limited_src range;
    WriteInteger(stream, *arg);
    ConstructCharRange(&range, RangeStart(stream), RangeFinish(stream));
    AssignRangeToString(&range, result);
    delete(stream, (uint)sizeof(boost.detail.lexical_istream_limited_src));
    return true;
  }

  /// <summary>The second copy of TryConvertIntToString.</summary>
  internal unsafe static bool TryConvertIntToStringAlternate(int* arg, std.wstring* result)
  {
    return TryConvertIntToString(arg, result);
  }

  /// <summary>Writes n's digits backwards from the end of the inline buffer (+196), then a minus
  /// sign when n is negative, and records start and finish.</summary>
  internal unsafe static bool WriteSignedInteger(boost.detail.lexical_istream_limited_src* stream, int n)
  {
    boost.detail.lcast_put_unsigned writer;
    char* finish = (char*)((byte*)stream + 196);
    ConstructUnsignedWriter(&writer, UnsignedAbs(n), finish);
    char* start = ConvertUnsigned(&writer);
    if (n < 0)
    {
      *--start = '-';
    }
    stream->start = (int)start;
    stream->finish = (int)finish;
    return true;
  }

  internal unsafe static bool WriteSignedIntegerAlternate(boost.detail.lexical_istream_limited_src* stream, int n)
  {
    return WriteSignedInteger(stream, n);
  }

  internal unsafe static bool ConvertUnsignedDigit(boost.detail.lcast_put_unsigned* writer)
  {
    writer->finish -= 2;
    *(char*)writer->finish = (char)(writer->zero + writer->value % 10U);
    writer->value /= 10U;
    return writer->value != 0U;
  }

  internal unsafe static bool ConvertUnsignedDigitAlternate(boost.detail.lcast_put_unsigned_alternate* writer)
  {
    return ConvertUnsignedDigit((boost.detail.lcast_put_unsigned*)writer);
  }
}
