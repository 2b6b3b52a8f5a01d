/*
 * Exercises Module1's interop helpers directly, laying out raw native values on the stack or in
 * blocks from Module1.@new and casting their addresses to the native pointer types. Each test
 * covers one helper family on its own: HRESULT mapping and throwing, a critical section contended
 * by two threads, BSTR and VARIANT copies, handle moves, fixed error codes, GC handle boxes and
 * native string round trips. The tests share no state. The critical-section test needs a strict
 * order: init, enter, start the second thread, see it wait, leave, then delete.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public unsafe class HostTests
{
    [Fact]
    public void HresultFromWin32_MapsPositiveCodes_AndPassesTheRest()
    {
        // Zero stays zero, and a code that already has the high bit set passes through unchanged.
        Assert.Equal(0, Module1.HRESULT_FROM_WIN32(0));
        Assert.Equal(unchecked((int)0x80004005), Module1.HRESULT_FROM_WIN32(0x80004005));
        // A positive code gets 0x8007 in its top half and keeps its low 16 bits, so 5 becomes
        // 0x80070005.
        Assert.Equal(unchecked((int)0x80070005), Module1.HRESULT_FROM_WIN32(5));
        // Only the low 16 bits survive: 0x12345 keeps 0x2345 and becomes 0x80072345.
        Assert.Equal(unchecked((int)0x80072345), Module1.HRESULT_FROM_WIN32(0x12345));
    }

    [Fact]
    public void ThrowIfFailed_OutOfMemoryIsAMemoryException_OtherCodesAnOleException()
    {
        // 0x8007000E maps to OutOfMemoryException rather than a COMException. Any other failure
        // code is expected as a COMException carrying the same HResult.
        Assert.Throws<OutOfMemoryException>(() => Module1.ThrowIfFailed(unchecked((int)0x8007000E)));
        var thrown = Assert.Throws<COMException>(() => Module1.ThrowIfFailed(unchecked((int)0x80070005)));
        Assert.Equal(unchecked((int)0x80070005), thrown.HResult);
    }

    [Fact]
    public void CriticalSection_MakesASecondThreadWait()
    {
        // The section lives in a 40-byte block, and InitCriticalSection must return 0 before any
        // block enters it.
        ATL.CComCriticalSection* section = (ATL.CComCriticalSection*)Module1.@new(40);
        Assert.Equal(0, Module1.InitCriticalSection(section));
        // Each CriticalBlock is an 8-byte stack value, and each thread uses its own so it can
        // later leave with that same block.
        long block = 0;
        Module1.EnterCriticalBlock((DiscardedObjectsHospice.CriticalBlock*)&block, (_RTL_CRITICAL_SECTION*)section);
        int entered = 0;
        Task other = Task.Run(() =>
        {
            long otherBlock = 0;
            Module1.EnterCriticalBlock((DiscardedObjectsHospice.CriticalBlock*)&otherBlock, (_RTL_CRITICAL_SECTION*)section);
            entered = 1;
            Module1.LeaveCriticalBlock((DiscardedObjectsHospice.CriticalBlock*)&otherBlock);
        });
        // A 200 ms wait that times out shows the second thread is blocked while the first block
        // holds the section. The flag must still be 0.
        Assert.False(other.Wait(200));
        Assert.Equal(0, Volatile.Read(ref entered));
        // Leaving releases the section, so the other thread can enter, set the flag and leave
        // within the 5 s limit.
        Module1.LeaveCriticalBlock((DiscardedObjectsHospice.CriticalBlock*)&block);
        Assert.True(other.Wait(5000));
        Assert.Equal(0, Module1.DeleteCriticalSectionHandle(section));

        // A null section is refused with 0x80070057 instead of being dereferenced.
        Assert.Equal(unchecked((int)0x80070057), Module1.InitCriticalSection(null));
    }

    [Fact]
    public void CopyBstr_KeepsTheExactBytes_AndOnlyNullIsEmpty()
    {
        // A zero word is a null BSTR. Copying it gives null, and it counts as empty.
        long bstr = 0;
        Assert.True(Module1.CopyBstr((ATL.BstrWrapper*)&bstr) == null);
        Assert.True(Module1.IsBstrEmpty((ATL.BstrWrapper*)&bstr));

        // The embedded zero bytes show that the copy follows the stored byte length, not a
        // terminator: 5 bytes in, 5 bytes out.
        byte* bytes = stackalloc byte[] { 65, 0, 0, 0, 66 };
        bstr = (long)Module1.SysAllocStringByteLen((long)bytes, 5);
        char* copy = Module1.CopyBstr((ATL.BstrWrapper*)&bstr);
        // The copy must be a new allocation, not the same pointer.
        Assert.True((long)copy != bstr);
        Assert.Equal(5u, Module1.SysStringByteLen((ulong)copy));
        Assert.Equal(new byte[] { 65, 0, 0, 0, 66 }, new Span<byte>(copy, 5).ToArray());

        // An allocated zero-length BSTR is not null, so IsBstrEmpty is false for it even though
        // its length is 0. Only the null pointer is empty.
        bstr = (long)Module1.SysAllocStringByteLen(0, 0);
        Assert.Equal(0u, Module1.SysStringByteLen((ulong)Module1.CopyBstr((ATL.BstrWrapper*)&bstr)));
        Assert.False(Module1.IsBstrEmpty((ATL.BstrWrapper*)&bstr));
    }

    [Fact]
    public void CopyVariant_CopiesTheVariant()
    {
        // The source is three 8-byte words. CopyVariant must return 0 and reproduce all 24 bytes.
        long* source = stackalloc long[] { 8, 1234, 5 };
        long* target = stackalloc long[3];
        Assert.Equal(0, Module1.CopyVariant((ATL.CComVariant*)target, (tagVARIANT*)source));
        Assert.Equal(new long[] { 8, 1234, 5 }, new Span<long>(target, 3).ToArray());
    }

    [Fact]
    public void Handles_MoveAndReleaseLeaveTheSourceEmpty()
    {
        long source = 99, target = 0;
        // Moving copies the source value into the target and zeroes the source.
        Module1.MoveHandle((ATL.CHandle*)&target, (ATL.CHandle*)&source);
        Assert.Equal((99L, 0L), (target, source));
        // A move onto itself must keep the value instead of clearing it.
        Module1.MoveHandle((ATL.CHandle*)&target, (ATL.CHandle*)&target);
        Assert.Equal(99, target);
        // ReleaseHandle returns the held value and leaves the handle at zero.
        Assert.Equal(99, (long)Module1.ReleaseHandle((ATL.CHandle*)&target));
        Assert.Equal(0, target);
    }

    [Fact]
    public void ServerAndCentralModelErrorCodes()
    {
        // Each getter takes null and returns a fixed Err. The order here matches the expected
        // array below, slot by slot.
        Err[] codes =
        {
            Module1.GetRevitServerErrorCode(null), Module1.GetRevitServerCommunicationErrorCode(null),
            Module1.GetRevitServerLowDiskSpaceErrorCode(null), Module1.GetRevitServerUnauthorizedErrorCode(null),
            Module1.GetRevitServerUnauthenticatedUserErrorCode(null), Module1.GetCollaborationNotAvailableErrorCode(null),
            Module1.GetRevitServerModelAlreadyExistsErrorCode(null), Module1.GetModelNameBreaksConventionErrorCode(null),
            Module1.GetCentralModelErrorCode(null), Module1.GetServerModelCorruptedErrorCode(null),
            Module1.GetCentralFileCommunicationErrorCode(null), Module1.GetCentralModelAccessDeniedErrorCode(null),
            Module1.GetCentralModelContentionErrorCode(null), Module1.GetCheckoutElementsRequestTooLargeErrorCode(null),
            Module1.GetCentralModelIncompatibleOverwrittenErrorCode(null), Module1.GetCentralModelIsOldVersionErrorCode(null),
            Module1.GetCentralModelMissingErrorCode(null), Module1.GetCentralModelHasNewVersionErrorCode(null),
            Module1.GetCentralModelAlreadyExistsErrorCode(null),
        };
        // Some values repeat (1 three times, 144 twice), so the check is by position, not by
        // uniqueness.
        Assert.Equal(new[] { 1, 116, 141, 136, 137, 145, 144, 160, 1, 1, 58, 119, 118, 157, 121, 122, 135, 134, 144 }, Array.ConvertAll(codes, code => (int)code));
    }

    [Fact]
    public void GCHandleBoxes_KeepTheTarget_CopyIsIndependent_FreeClears()
    {
        // Each box is one 8-byte word holding a GCHandle as an integer. AssignUnmanagedBox gives
        // the copy its own handle, so the two words differ.
        long box = 0, copy = 0;
        Module1.AllocGCHandle((APIUnmanagedBoxes.UnmanagedBox*)&box, typeof(string));
        Module1.AssignUnmanagedBox((APIUnmanagedBoxes.UnmanagedBox*)&copy, (APIUnmanagedBoxes.UnmanagedBox*)&box);
        Assert.NotEqual(box, copy);
        // Releasing the first box zeroes it, but the copy's handle stays alive and still resolves
        // to typeof(string).
        Module1.ReleaseUnmanagedBox((APIUnmanagedBoxes.UnmanagedBox*)&box);
        Assert.Equal(0, box);
        Assert.Same(typeof(string), GCHandle.FromIntPtr((nint)copy).Target);

        // The cleared word takes a new handle to typeof(int). FreeGCHandle then frees each handle
        // and zeroes its word.
        Module1.SetSystemTypeHandle((GCHandleRef*)&box, typeof(int));
        Assert.Same(typeof(int), GCHandle.FromIntPtr((nint)box).Target);
        Module1.FreeGCHandle((GCHandleRef*)&box);
        Module1.FreeGCHandle((GCHandleRef*)&copy);
        Assert.Equal((0L, 0L), (box, copy));
    }

    [Fact]
    public void AString_RoundTrip_AndTheManagedStringIsACopy()
    {
        // The AString sits in an 8-byte block. InitAString stores the text, and StringFromNative
        // builds a managed string from it.
        AString* native = (AString*)Module1.@new(8);
        Module1.InitAString(native, "door");
        string managed = null;
        Module1.StringFromNative(native, ref managed);
        Assert.Equal("door", managed);
        // After the native value changes, converting again must yield the new text, so each
        // conversion reads the current native value.
        Module1.SetAStringValue((ATL.StringData*)native, "window");
        Module1.ConvertNativeToString(native, ref managed);
        Assert.Equal("window", managed);
    }
}
