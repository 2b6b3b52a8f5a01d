/*
 * Tests Module1's raw allocation, buffer sizing, copying and small pointer-ownership helpers, on
 * stack memory or on blocks checked with Module1.IsLiveBlock. Every allocation is paired with a
 * deallocation given the same size, capacity or count the allocator reported. The copy and
 * ownership cases trace exact word values before and after each call.
 */
using System;
using Xunit;

public unsafe class MemoryTests
{
    [Fact]
    public void AllocateRawBytes_ZeroGivesNull_LargeAndSmallBlocksFreeWithTheirSize()
    {
        // A zero request gives null rather than a block. The 4096- and 24-byte blocks are then
        // passed to gdf with their own sizes, and neither may stay live.
        Assert.True(Module1.AllocateRawBytes(0) == null);
        void* large = Module1.AllocateRawBytes(4096);
        void* small = Module1.AllocateRawBytes(24);
        Module1.gdf(large, 4096);
        Module1.gdf(small, 24);
        Assert.False(Module1.IsLiveBlock(large) || Module1.IsLiveBlock(small));
    }

    [Fact]
    public void Buffers_KeepATerminatorSlot_AndFreeWithTheSameSize()
    {
        ulong capacity = 7;
        // A capacity of 7 stays 7, but the buffer has room for one more char, so index 7 can be
        // written.
        char* chars = Module1.AllocateCharBuffer(null, &capacity);
        Assert.Equal(7ul, capacity);
        chars[7] = 'x';
        // Deallocation takes the same capacity the allocation reported.
        Module1.DeallocateCharBuffer(null, chars, capacity);
        Assert.False(Module1.IsLiveBlock(chars));

        capacity = 15;
        sbyte* bytes = Module1.AllocateSbyteBuffer(null, &capacity);
        Assert.Equal(15ul, capacity);
        Module1.DeallocateSbyteBuffer(null, bytes, capacity);
        Assert.False(Module1.IsLiveBlock(bytes));

        ulong count = 5;
        // The count-based buffer is released with the same count.
        char* exact = Module1.AllocateCharsByCount(null, &count);
        Module1.DeallocateCharsByCount(null, exact, count);
        Assert.False(Module1.IsLiveBlock(exact));
    }

    [Fact]
    public void CharByteCount_DoublesUpToItsLimit_AndRefusesMore()
    {
        // The byte count is chars times 2, so long.MaxValue doubles to ulong.MaxValue - 1. One
        // more would overflow, so it throws.
        Assert.Equal(ulong.MaxValue - 1, Module1.GetCharByteCount(long.MaxValue));
        Assert.Throws<InvalidOperationException>(() => Module1.GetCharByteCount((ulong)long.MaxValue + 1));
        // ulong.MaxValue / 2 equals long.MaxValue, which GetCharByteCount accepts, yet a buffer
        // with that capacity must throw.
        ulong* capacity = stackalloc ulong[] { ulong.MaxValue / 2 };
        Assert.Throws<InvalidOperationException>(() => Module1.AllocateCharBuffer(null, capacity));
    }

    [Fact]
    public void AlignSize_RoundsUpToTheAlignment()
    {
        // 13 rounds up to 16, an exact multiple stays put, and 0 stays 0.
        Assert.Equal(16, Module1.AlignSize(13, 8));
        Assert.Equal(16, Module1.AlignSize(16, 8));
        Assert.Equal(0, Module1.AlignSize(0, 8));
    }

    [Fact]
    public void ElementCopies_MoveWholeElements_OverlapIncluded()
    {
        byte* block = stackalloc byte[144];
        for (int i = 0; i < 144; i++)
        {
            block[i] = (byte)i;
        }
        // Two 48-byte elements move from offset 0 to 48, overlapping the source. Bytes 0..95 must
        // land at 48..143, so block[48] is 0 and block[143] is 95.
        Module1.CopyMemory48(block + 48, block, 2, false);
        Assert.Equal(0, block[48]);
        Assert.Equal(95, block[143]);

        long* words = stackalloc long[] { 1, 2, 3, 4 };
        // Copying three words one slot down gives 2, 3, 4 and leaves the last word at 4.
        Module1.CopyPointerElements(words, words + 1, 3, false);
        Assert.Equal(new long[] { 2, 3, 4, 4 }, new Span<long>(words, 4).ToArray());
        long* target = stackalloc long[2];
        Module1.CopyPointerSpanChecked(target, words, 2);
        Assert.Equal(new long[] { 2, 3 }, new Span<long>(target, 2).ToArray());
        // PlacementNew returns the given address unchanged.
        Assert.True(Module1.PlacementNew(8, words) == words);
    }

    [Fact]
    public void XYZCopy_CopiesThePoint()
    {
        double* source = stackalloc double[] { 1, 2, 3 };
        double* target = stackalloc double[3];
        // XYZ is three doubles, and Copy must reproduce all three.
        APIDBAPI.XYZ.Copy((APIDBAPI.XYZ*)target, (APIDBAPI.XYZ*)source);
        Assert.Equal(new double[] { 1, 2, 3 }, new Span<double>(target, 3).ToArray());
    }

    [Fact]
    public void ReferenceCounts_StartAtZeroOnAssignment()
    {
        int count = 5, other = 9;
        // Assignment sets the target count to 0, whatever the source holds (9) or the target held
        // (5).
        Module1.AssignReferenceCount((ReferenceCount*)&count, (ReferenceCount*)&other);
        Assert.Equal(0, count);
        count = 5;
        Module1.AssignThreadSafeReferenceCount((ThreadSafeReferenceCount*)&count, (ThreadSafeReferenceCount*)&other);
        Assert.Equal(0, count);
    }

    [Fact]
    public void AssignStopToken_SharesTheStateAndCountsIt()
    {
        int state = 1;
        long source = (long)&state, target = 0;
        // The token word points at a shared int count. Assignment copies the pointer and raises
        // the count from 1 to 2.
        Module1.AssignStopToken((std.stop_token*)&target, (std.stop_token*)&source);
        Assert.Equal(source, target);
        Assert.Equal(2, state);

        source = 0;
        // A null source leaves the target null.
        Module1.AssignStopToken((std.stop_token*)&target, (std.stop_token*)&source);
        Assert.Equal(0, target);
    }

    [Fact]
    public void LargerAndSmallerPointer_CompareUnsigned_AndATieGivesTheLeft()
    {
        ulong left = 3, right = 3, big = ulong.MaxValue;
        // Both compare the pointed-to values as unsigned. On a tie of 3 and 3 each returns the
        // left pointer, and ulong.MaxValue counts as the largest.
        Assert.True(Module1.GetLargerPointer(&left, &right) == &left);
        Assert.True(Module1.GetSmallerPointer(&left, &right) == &left);
        Assert.True(Module1.GetLargerPointer(&left, &big) == &big);
        Assert.True(Module1.GetSmallerPointer(&big, &left) == &left);
    }

    [Fact]
    public void ConceptPointers_TakeExchangeAndMove()
    {
        long holder = 41;
        // Take returns the held word and zeroes the holder.
        Assert.Equal(41, (long)Module1.TakeConceptPointer((std.ny*)&holder));
        Assert.Equal(0, holder);

        long value = 1, newValue = 2;
        // Exchange returns the old value 1 and stores 2, leaving the new-value word as it was.
        Assert.Equal(1, (long)Module1.ExchangeConceptPointer((OnDetachedField.OnDetachedFieldConcept**)&value, (void**)&newValue));
        Assert.Equal((2L, 2L), (value, newValue));

        long source = 5, target = 0;
        // The move copies 5 and zeroes the source, and moving onto itself keeps 5.
        Module1.MoveAssignPp((std.pp*)&target, (std.ny*)&source);
        Assert.Equal((5L, 0L), (target, source));
        Module1.MoveAssignPp((std.pp*)&target, (std.ny*)&target);
        Assert.Equal(5, target);
    }
}
