// Stand-in for the MSVC standard library and boost types that Module1 reads: unmanaged structs with
// the x86 layouts (32-bit pointers held in ints), so the code's raw offsets hold.
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>std::wstring: +0 eight inline chars, or the data pointer once the capacity is 8 or
    /// more; +16 size; +20 capacity. All zero is a valid empty string.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal unsafe struct ag
    {
        [FieldOffset(16)] public uint _Mysize;
        [FieldOffset(20)] public uint _Myres;

        public int isEmpty() { return _Mysize == 0 ? 1 : 0; }
        public bool empty() { return _Mysize == 0; }
    }

    /// <summary>std::string: +0 sixteen inline bytes or the data pointer; +16 size; +20 capacity.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct ez { [FieldOffset(16)] public uint _Mysize; [FieldOffset(20)] public uint _Myres; }
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct gk { [FieldOffset(16)] public uint _Mysize; [FieldOffset(20)] public uint _Myres; }

    /// <summary>A vector: first, last and end pointers at +0, +4, +8.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct dl { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct pu { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct bm { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rl { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rr { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct pv { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct pw { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct qa { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct pz { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct qc { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct gu { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct gy { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rm { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rn { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct ro { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rs { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rt { public int first, last, end; }
    [StructLayout(LayoutKind.Sequential)]
    internal struct rv { public int first, last, end; }

    /// <summary>Iterators: one pointer.</summary>
    internal struct hi { public int ptr; }
    internal struct iy { public int ptr; }
    internal struct po { public int ptr; }
    internal struct pp { public int ptr; }
    internal struct rq { public int ptr; }
    internal struct rp { public int ptr; }

    /// <summary>A 48-byte element: a pair of wide strings.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal struct pq { [FieldOffset(0)] public ag first; [FieldOffset(24)] public ag second; }

    /// <summary>numpunct&lt;wchar_t&gt;: +8 grouping, +12 decimal point, +14 thousands separator,
    /// +16 false name, +20 true name.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct ex { [FieldOffset(8)] public int grouping; }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal struct locale { [FieldOffset(4)] public int _Ptr; }

    /// <summary>exception_ptr: +0 a GCHandle to the exception (0 when empty).</summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal struct exception_ptr { [FieldOffset(0)] public int handle; }

    /// <summary>basic_streambuf&lt;wchar_t&gt;: the get area's first, next and last at +4, +8, +12.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct eg { [FieldOffset(4)] public int first; [FieldOffset(8)] public int next; [FieldOffset(12)] public int last; }
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct ea { [FieldOffset(4)] public int first; }

    internal struct _Facet_base { public int vtable; }
    internal struct ge { public int facet; }
    internal struct gf { public int facet; }
    internal struct gg { public int facet; }
    internal struct _Container_base12 { public int proxy; }
    internal struct _Iterator_base12 { public int proxy; }

    // Allocators, tags and other empty classes.
    internal struct py { }
    internal struct gx { }
    internal struct ru { }
    internal struct qb { }
    internal struct ff { }
    internal struct ee { }
    internal struct eh { }
    internal struct ey { }
    internal struct gh { }
    internal struct gj { }
    internal struct mg { }
    internal struct exception { }
    internal struct _Container_base0 { }
    internal struct bp { }
    internal struct ce { }
    internal struct _One_then_variadic_args_t { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct _Really_trivial_ptr_iterator_tag { }
    internal struct _Trivially_copyable_ptr_iterator_tag { }
}

namespace boost.detail
{
    /// <summary>lexical_istream_limited_src: the inline buffer, then start (+196) and finish (+200).</summary>
    [StructLayout(LayoutKind.Explicit, Size = 204)]
    internal struct qp { [FieldOffset(196)] public int start; [FieldOffset(200)] public int finish; }
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct qr { [FieldOffset(4)] public int first; }
    /// <summary>lexical_ostream_limited_src: start and finish.</summary>
    internal struct qs { public int start, finish; }
    /// <summary>lcast_put_unsigned: +0 value, +4 finish, +8 czero, +10 zero.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct qu { [FieldOffset(0)] public uint value; [FieldOffset(4)] public int finish; [FieldOffset(8)] public char czero; [FieldOffset(10)] public ushort zero; }
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct ra { [FieldOffset(0)] public uint value; [FieldOffset(4)] public int finish; [FieldOffset(8)] public char czero; [FieldOffset(10)] public ushort zero; }
}

internal struct _Cvtvec { public int page; }
