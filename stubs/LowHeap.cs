// Stand-in for the native process heap. The native layouts keep pointers in 32-bit ints, so all
// native memory comes from one arena mapped below 2 GB through libc mmap.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class LowHeap
{
    private const int PROT_READ_WRITE = 3;
    private const int MAP_PRIVATE_ANONYMOUS_FIXED_NOREPLACE = 0x02 | 0x20 | 0x100000;
    private const long ArenaSize = 256L << 20;
    private const int HeaderSize = 8;

    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    private static readonly object sync = new object();
    private static readonly Dictionary<uint, Stack<IntPtr>> freeBlocks = new Dictionary<uint, Stack<IntPtr>>();
    private static long next;
    private static long end;

    static LowHeap()
    {
        for (long address = 0x10000000L; address + ArenaSize <= 0x80000000L; address += ArenaSize)
        {
            IntPtr p = mmap(new IntPtr(address), new UIntPtr((ulong)ArenaSize), PROT_READ_WRITE, MAP_PRIVATE_ANONYMOUS_FIXED_NOREPLACE, -1, IntPtr.Zero);
            if (p.ToInt64() == address)
            {
                next = address;
                end = address + ArenaSize;
                return;
            }
        }
        throw new OutOfMemoryException("no address range below 2 GB is free for the native heap");
    }

    /// <summary>
    /// Returns n bytes, 8-aligned and zero-filled, below 2 GB. Each block's size class sits in the 8
    /// bytes before it, so release can reuse the block.
    /// </summary>
    public static void* allocate(uint n)
    {
        uint size = (uint)((n + 7UL) & ~7UL);
        lock (sync)
        {
            Stack<IntPtr> blocks;
            byte* block;
            if (freeBlocks.TryGetValue(size, out blocks) && blocks.Count > 0)
            {
                block = (byte*)blocks.Pop();
            }
            else
            {
                if (next + HeaderSize + size > end)
                {
                    throw new OutOfMemoryException();
                }
                block = (byte*)next + HeaderSize;
                next += HeaderSize + size;
                *(uint*)(block - HeaderSize) = size;
            }
            for (uint i = 0; i < size; i++)
            {
                block[i] = 0;
            }
            return block;
        }
    }

    public static void release(void* p)
    {
        if (p == null)
        {
            return;
        }
        lock (sync)
        {
            uint size = *(uint*)((byte*)p - HeaderSize);
            Stack<IntPtr> blocks;
            if (!freeBlocks.TryGetValue(size, out blocks))
            {
                blocks = new Stack<IntPtr>();
                freeBlocks.Add(size, blocks);
            }
            blocks.Push((IntPtr)p);
        }
    }
}
