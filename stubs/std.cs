// Stand-in for the MSVC standard library and boost types that Module1 reads: unmanaged structs with
// the x86 layouts (32-bit pointers held in ints), so the code's raw offsets hold.
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>std::wstring: +0 eight inline chars, or the data pointer once the capacity is 8 or
    /// more; +16 size; +20 capacity. All zero is a valid empty string.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal unsafe struct wstring
    {
        /// <summary>
        /// Only size and capacity are declared; unlike std::wstring, no field covers the inline
        /// characters or the data pointer at +0.
        /// </summary>
        [FieldOffset(16)] public uint _Mysize;
        [FieldOffset(20)] public uint _Myres;

        /// <summary>
        /// std::basic_string has no isEmpty member; this stub adds one that gives 1 for size zero
        /// and 0 otherwise.
        /// </summary>
        public int isEmpty() { return _Mysize == 0 ? 1 : 0; }
        public bool empty() { return _Mysize == 0; }
    }

    /// <summary>std::string: +0 sixteen inline bytes or the data pointer; +16 size; +20 capacity.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct @string { [FieldOffset(16)] public uint _Mysize; [FieldOffset(20)] public uint _Myres; }
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct _String_val { [FieldOffset(16)] public uint _Mysize; [FieldOffset(20)] public uint _Myres; }

    /// <summary>A vector: first, last and end pointers at +0, +4, +8.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_pair_vector { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct tab_info_vector { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_vector { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct template_item_vector { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct view_vector { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_pair_vector_alloc { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_pair_vector_val { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_pair_vector_pair { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct tab_info_vector_alloc { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct tab_info_vector_pair { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_vector_val { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct wstring_vector_pair { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct template_item_vector_alloc { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct template_item_vector_val { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct template_item_vector_pair { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct view_vector_alloc { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct view_vector_val { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct view_vector_pair { public int first, last, end; }

    /// <summary>Iterators: one pointer.</summary>
    internal struct wstring_iterator { public int ptr; }
    internal struct wstring_const_iterator { public int ptr; }
    internal struct wstring_pair_const_iterator { public int ptr; }
    internal struct wstring_pair_iterator { public int ptr; }
    internal struct view_iterator { public int ptr; }
    internal struct view_const_iterator { public int ptr; }

    /// <summary>A 48-byte element: a pair of wide strings.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal struct wstring_pair { [FieldOffset(0)] public wstring first; [FieldOffset(24)] public wstring second; }

    /// <summary>numpunct&lt;wchar_t&gt;: +8 grouping, +12 decimal point, +14 thousands separator,
    /// +16 false name, +20 true name.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct numpunct { [FieldOffset(8)] public int grouping; }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal struct locale { [FieldOffset(4)] public int _Ptr; }

    /// <summary>exception_ptr: +0 a GCHandle to the exception (0 when empty).</summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal struct exception_ptr { [FieldOffset(0)] public int handle; }

    /// <summary>basic_streambuf&lt;wchar_t&gt;: the get area's first, next and last at +4, +8, +12.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct wstreambuf { [FieldOffset(4)] public int first; [FieldOffset(8)] public int next; [FieldOffset(12)] public int last; }
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct wstreambuf_base { [FieldOffset(4)] public int first; }

    internal struct _Facet_base { public int vtable; }
    internal struct facet_compressed_pair { public int facet; }
    internal struct facet_unique_ptr_base { public int facet; }
    internal struct facet_unique_ptr { public int facet; }
    internal struct _Container_base12 { public int proxy; }
    internal struct _Iterator_base12 { public int proxy; }

    // Allocators, tags and other empty classes.
    internal struct wstring_pair_allocator { }
    internal struct wstring_allocator { }
    internal struct view_allocator { }
    internal struct tab_info_allocator { }
    internal struct char_allocator { }
    internal struct wchar_allocator { }
    internal struct wchar_allocator_alternate { }
    internal struct wstring_alloc { }
    internal struct facet_default_delete { }
    internal struct string_value { }
    internal struct empty_base { }
    internal struct exception { }
    internal struct _Container_base0 { }
    internal struct true_type { }
    internal struct false_type { }
    internal struct _One_then_variadic_args_t { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct _Really_trivial_ptr_iterator_tag { }
    internal struct _Trivially_copyable_ptr_iterator_tag { }
}

namespace boost.detail
{
    /// <summary>lexical_istream_limited_src: the inline buffer, then start (+196) and finish (+200).</summary>
    [StructLayout(LayoutKind.Explicit, Size = 204)]
    internal struct lexical_istream_limited_src { [FieldOffset(196)] public int start; [FieldOffset(200)] public int finish; }
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct basic_pointerbuf { [FieldOffset(4)] public int first; }
    /// <summary>lexical_ostream_limited_src: start and finish.</summary>
    internal struct lexical_ostream_limited_src { public int start, finish; }
    /// <summary>lcast_put_unsigned: +0 value, +4 finish, +8 czero, +10 zero.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct lcast_put_unsigned { [FieldOffset(0)] public uint value; [FieldOffset(4)] public int finish; [FieldOffset(8)] public char czero; [FieldOffset(10)] public ushort zero; }
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct lcast_put_unsigned_alternate { [FieldOffset(0)] public uint value; [FieldOffset(4)] public int finish; [FieldOffset(8)] public char czero; [FieldOffset(10)] public ushort zero; }
}

internal struct _Cvtvec { public int page; }
