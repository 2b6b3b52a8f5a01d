// Stand-in for the host program's C runtime heap and string helpers (operator new and delete, the
// large-block allocator, memmove, BSTR and AString storage). Blocks are real native memory; the
// stand-in keeps each live block's size, so a free with another size or a second free throws, as
// a checking heap would.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private const ulong AnySize = ulong.MaxValue;

    private static readonly Dictionary<nint, ulong> s_liveBlocks = new Dictionary<nint, ulong>();

    private static void* HostAlloc(ulong size)
    {
        void* block = NativeMemory.AllocZeroed((nuint)Math.Max(size, 1ul));
        lock (s_liveBlocks)
        {
            s_liveBlocks.Add((nint)block, size);
        }
        return block;
    }

    private static void HostFree(void* block, ulong size)
    {
        if (block == null)
        {
            return;
        }
        lock (s_liveBlocks)
        {
            if (!s_liveBlocks.TryGetValue((nint)block, out ulong allocated) || (size != AnySize && size != allocated))
            {
                throw new InvalidOperationException("Freeing " + (nint)block + " with size " + size + ", which is not a live block of that size.");
            }
            s_liveBlocks.Remove((nint)block);
        }
        NativeMemory.Free(block);
    }

    /// <summary>
    /// Lets a test see whether a block is still allocated.
    /// </summary>
    internal static bool IsLiveBlock(void* block)
    {
        lock (s_liveBlocks)
        {
            return s_liveBlocks.ContainsKey((nint)block);
        }
    }

    internal static void* @new(ulong size) => HostAlloc(size);
    internal static void delete(void* block) => HostFree(block, AnySize);
    internal static void delete(void* block, ulong size) => HostFree(block, size);

    /// <summary>
    /// The large-block allocator, for 4096 bytes or more; gdf frees its blocks and those of @new.
    /// </summary>
    internal static void* gds(ulong size) => HostAlloc(size);
    internal static void gdf(void* block, ulong size) => HostFree(block, size);

    /// <summary>
    /// calloc and free.
    /// </summary>
    internal static void* iaz(ulong count, ulong size) => HostAlloc(checked(count * size));
    internal static void iay(void* block) => HostFree(block, AnySize);
    internal static void hud(void* block) => HostFree(block, AnySize);

    /// <summary>
    /// The length error that guards the buffer sizes.
    /// </summary>
    internal static void fpb() => throw new InvalidOperationException("string too long");

    internal static void* memmove(void* dst, void* src, ulong count)
    {
        Buffer.MemoryCopy(src, dst, count, count);
        return dst;
    }

    /// <summary>
    /// memcpy_s: copying more than the destination holds throws instead of overrunning it.
    /// </summary>
    internal static int hph(void* dst, ulong dstSize, void* src, ulong count)
    {
        Buffer.MemoryCopy(src, dst, dstSize, count);
        return 0;
    }

    internal static void FreeArc(GArc* p) => HostFree(p, AnySize);
    internal static void FreeDoubleParameterValue(DoubleParameterValue* p) => HostFree(p, AnySize);
    internal static void FreeSpecialParameterValue(SpecialParameterValue* p) => HostFree(p, AnySize);
    internal static void FreeGeometry(Geometry* p) => HostFree(p, AnySize);
    internal static void FreeHermiteSpline(GHermiteSpline* p) => HostFree(p, AnySize);
    internal static void FreeLine(GLine* p) => HostFree(p, AnySize);
    internal static void FreeNurbSpline(GNurbSpline* p) => HostFree(p, AnySize);
    internal static void FreePick(Pick* p) => HostFree(p, AnySize);
    internal static void FreeRenderingAsset(RenderingAsset* p) => HostFree(p, AnySize);
    internal static void FreeVertexPair(VertexPair* p) => HostFree(p, AnySize);
    internal static void DeleteTrf(Trf* p) => HostFree(p, AnySize);

    /// <summary>
    /// A BSTR is a 4-byte byte count followed by the bytes and a 2-byte terminator; the pointer is
    /// to the bytes.
    /// </summary>
    internal static uint SysStringByteLen(ulong bstr)
    {
        return bstr == 0ul ? 0u : *(uint*)(bstr - 4ul);
    }

    internal static char* SysAllocStringByteLen(long source, uint length)
    {
        byte* block = (byte*)HostAlloc(4ul + length + 2ul);
        *(uint*)block = length;
        if (source != 0L)
        {
            Buffer.MemoryCopy((void*)source, block + 4, length, length);
        }
        return (char*)(block + 4);
    }

    /// <summary>
    /// A VARIANT is 24 bytes on a 64-bit host.
    /// </summary>
    internal static int VariantCopy(tagVARIANT* dst, tagVARIANT* src)
    {
        Buffer.MemoryCopy(src, dst, 24, 24);
        return 0;
    }

    /// <summary>
    /// A native string is one pointer word to its own null-terminated copy of the characters.
    /// </summary>
    private static char* CopyChars(char* chars, int length)
    {
        char* copy = (char*)HostAlloc(((ulong)length + 1ul) * 2ul);
        Buffer.MemoryCopy(chars, copy, length * 2L, length * 2L);
        return copy;
    }

    internal static void SetAStringValue(ATL.StringData* h, string value)
    {
        HostFree(*(char**)h, AnySize);
        *(char**)h = null;
        if (value != null)
        {
            fixed (char* chars = value)
            {
                *(char**)h = CopyChars(chars, value.Length);
            }
        }
    }

    internal static char* GetAStringChars(AString* h)
    {
        return *(char**)h;
    }

    internal static void AssignPathStorage(std.PathStorage* target, std.PathStorage* source)
    {
        char* chars = *(char**)source;
        char* copy = chars == null ? null : CopyChars(chars, MemoryMarshal.CreateReadOnlySpanFromNullTerminated(chars).Length);
        HostFree(*(char**)target, AnySize);
        *(char**)target = copy;
    }

    internal static void MoveAssignPathStorage(std.PathStorage* target, std.PathStorage* source)
    {
        if (target != source)
        {
            HostFree(*(char**)target, AnySize);
            *(char**)target = *(char**)source;
            *(char**)source = null;
        }
    }
}
