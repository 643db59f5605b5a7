/*
 * Calls `Module1`'s native string, vector, locale, token and memory helpers on structures laid out
 * in memory from `Module1.calloc`. Each test allocates zeroed blocks, fills them with the helpers
 * or by hand through the 32-bit address fields, and checks sizes, contents and comparison results.
 */
using System;
using Xunit;

/// <summary>Module1's string, vector and number helpers on the x86 layouts in the low heap.</summary>
public unsafe class NativeHelperTests
{
    /// <summary>
    /// Memory comes from `calloc`, so every structure starts zeroed.
    /// </summary>
    private static T* allocate<T>(int count = 1) where T : unmanaged
    {
        return (T*)Module1.calloc((uint)count, (uint)sizeof(T));
    }

    /// <summary>
    /// The zeroed block is one byte longer than the text, so the copy is already NUL-terminated.
    /// </summary>
    private static sbyte* ascii(string text)
    {
        sbyte* p = allocate<sbyte>(text.Length + 1);
        for (int i = 0; i < text.Length; i++) p[i] = (sbyte)text[i];
        return p;
    }

    [Fact]
    public void NarrowStringsAssignCompareAndTidy()
    {
        std.@string* s = allocate<std.@string>();
        Module1.InitializeString(s);
        Module1.AssignString(s, ascii("short"));
        // A comparison reports 1 when the string is longer than the other text, -1 when shorter,
        // and 0 when they are equal.
        Assert.Equal(0, Module1.CompareString(s, ascii("short")));
        Assert.Equal(1, Module1.CompareString(s, ascii("shor")));
        Assert.Equal(-1, Module1.CompareString(s, ascii("shorts")));
        Module1.AssignString(s, ascii("a string longer than fifteen"));
        // The 28-character text is more than fifteen, so it needs a larger reserve. Its index 9 is
        // the first letter of "longer".
        Assert.True(s->_Myres >= 28 && Module1.StringSize(s) == 28);
        Assert.Equal((sbyte)'l', *Module1.CharAt(s, 9));
        std.@string* other = allocate<std.@string>();
        Module1.AssignString(other, ascii("a string longer than fifteen!"));
        Assert.Equal(-1, Module1.CompareString(s, other));
        // Tidying empties the string and resets the reserve to 15.
        Module1.TidyString(s);
        Assert.True(Module1.StringIsEmpty(s));
        Assert.Equal(15u, s->_Myres);
    }

    [Fact]
    public void WideStringsAssignCompareAndReplace()
    {
        std.wstring* a = allocate<std.wstring>(2);
        StringConverter.assign(a, "seven c");
        StringConverter.assign(a + 1, "a longer wide string");
        Assert.False(Module1.WideStringsEqual(a, a + 1));
        Module1.AssignWideStringChecked(a, a + 1);
        Assert.True(Module1.WideStringEquals(a, a + 1));
        fixed (char* p = "a longer wide string")
        {
            Assert.False(Module1.WideStringNotEqual(a, p));
        }
        std.wstring_iterator first, last;
        Module1.WideStringBegin(a, &first);
        // The iterator holds a byte address, so adding 16 moves eight wide characters and covers
        // "a longer". Replacing that span with "short" gives the 17-character "short wide string",
        // and 17 is the end-minus-begin distance checked below.
        last.ptr = first.ptr + 16;
        fixed (char* word = "short")
        {
            Module1.ReplaceRange(a, first, last, word, word + 5);
        }
        Assert.Equal("short wide string", StringConverter.convert(a));
        std.wstring_const_iterator end;
        Module1.WideStringEnd(a, &end);
        Assert.Equal(17, Module1.IteratorDistance((std.wstring_iterator*)&end, &first));
    }

    [Fact]
    public void IntegersBecomeDecimalText()
    {
        std.wstring* s = allocate<std.wstring>();
        // Covers a negative number, zero, and `int.MinValue`, whose magnitude has no positive
        // `int`.
        foreach (int n in new[] { -42, 0, int.MinValue })
        {
            int value = n;
            Assert.True(Module1.TryConvertToString(&value, s));
            Assert.Equal(n.ToString(), StringConverter.convert(s));
        }
    }

    [Fact]
    public void PairVectorsIndexCountAndFree()
    {
        std.wstring_pair_vector* v = allocate<std.wstring_pair_vector>();
        // Each pair takes 48 bytes. Room is made for three pairs, and the first two are in use, so
        // the size is 2 and the capacity is 3.
        std.wstring_pair* elements = (std.wstring_pair*)Module1.@new(3 * 48);
        v->first = (int)elements;
        v->last = (int)(elements + 2);
        v->end = (int)(elements + 3);
        StringConverter.assign(&Module1.ElementAt(v, 1)->second, "a value long enough for the heap");
        Assert.Equal(2u, Module1.VectorSize(v));
        Assert.Equal(3u, Module1.VectorCapacity(v));
        std.wstring_pair_iterator it;
        Module1.VectorBegin(v, &it);
        Module1.IncrementIterator(&it);
        Assert.True(Module1.DereferenceIterator(&it) == elements + 1);
        Module1.DestroyVector(v);
        // Destroying the vector resets its `first` address to zero.
        Assert.Equal(0, v->first);
    }

    [Fact]
    public void WideStringVectorReservesAndRefusesTooLong()
    {
        std.wstring_vector* v = allocate<std.wstring_vector>();
        // A count of 0 is refused. Three wide strings take 72 bytes, 24 each. 178956971 is the
        // smallest count whose byte size, at 24 per string, no longer fits in 32 bits: 178956971 ×
        // 24 = 4294967304.
        Assert.False(Module1.AllocateWideStringVector(v, 0));
        Assert.True(Module1.AllocateWideStringVector(v, 3));
        Assert.Equal(72, v->end - v->first);
        Assert.Throws<ArgumentException>(() => Module1.AllocateWideStringVector(v, 178956971u));
    }

    [Fact]
    public void LocaleTextIsCopiedAndFreed()
    {
        std.numpunct* numpunct = allocate<std.numpunct>();
        sbyte* copy = Module1.MakeLocaleString(ascii("3;2"), null, null);
        Assert.Equal(3u, Module1.CharLength(copy));
        *(int*)((byte*)numpunct + 8) = (int)copy;
        Module1.FreeLocaleInfo(numpunct);
        std.locale* locale = allocate<std.locale>();
        Assert.NotEqual(0, Module1.ConstructLocale(locale)->_Ptr);
    }

    [Fact]
    public void TokensAreSplitAtDelimiters()
    {
        // The 16 zeroed characters leave the eight-character text NUL-terminated.
        char* text = allocate<char>(16);
        for (int i = 0; i < 8; i++) text[i] = "a, bc,,d"[i];
        fixed (char* delimiters = ", ")
        {
            // A null first argument continues from where the last call stopped. Runs of delimiters
            // such as ",," are skipped. After "d" the call returns null.
            Assert.Equal("a", new string(Module1.wcstok(text, delimiters)));
            Assert.Equal("bc", new string(Module1.wcstok(null, delimiters)));
            Assert.Equal("d", new string(Module1.wcstok(null, delimiters)));
            Assert.True(Module1.wcstok(null, delimiters) == null);
        }
    }

    [Fact]
    public void ExceptionPointersCopyAndDestroyTheirOwnHandles()
    {
        std.exception_ptr* p = allocate<std.exception_ptr>(2);
        p->handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(new InvalidOperationException())).ToInt32();
        // The copy gets a handle of its own, so destroying the original leaves the copy's
        // exception reachable. Destroying the copy then zeroes its handle.
        Module1.AssignExceptionPtr(p + 1, p);
        Module1.DestroyExceptionPtr(p);
        Assert.IsType<InvalidOperationException>(System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(p[1].handle)).Target);
        Module1.DestroyExceptionPtr(p + 1);
        Assert.Equal(0, p[1].handle);
    }

    [Fact]
    public void LargeBlocksAreAlignedAndGivenBack()
    {
        // A 5000-byte block comes back 32-byte aligned and at an address below `int.MaxValue`. A
        // request for `uint.MaxValue` bytes throws `OutOfMemoryException`.
        void* block = Module1.AllocateAligned(5000);
        Assert.Equal(0, (int)block % 32);
        Assert.True((long)block < int.MaxValue);
        Module1.Deallocate(block, 5000);
        Assert.Throws<OutOfMemoryException>(() => Module1.AllocateAligned(uint.MaxValue));
        sbyte* bytes = ascii("abcdef");
        // Source and target overlap. Moving "abcd" one place right must copy as if through a
        // buffer, giving "aabcdf".
        Module1.MoveChars(bytes + 1, bytes, 4);
        Assert.Equal(0, Module1.CompareChars(bytes, ascii("aabcdf"), 6));
    }
}
