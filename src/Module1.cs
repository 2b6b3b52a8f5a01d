/*
 * Static helpers work on native objects through raw pointers, mostly by reading or writing the
 * first 8 bytes as one pointer or value. They cover string setup, HRESULT conversion, critical
 * sections, BSTR and VARIANT copies, handle and pointer moves, reference counts and buffer
 * allocation. The buffer helpers come in pairs: AllocateRawBytes picks an allocator by size, the
 * char and sbyte wrappers turn element counts into byte counts (char counts are doubled, and
 * capacity-based ones add one slot), and the matching Deallocate helpers pass gdf the same byte
 * totals. The exception helpers each run htd on the object and report a fixed error code that
 * depends only on which method is called. The geometry converters turn managed proxies into native
 * pointers, with one shared rule for null input that ManagedProxyToNativeParameter selects. Many
 * members ignore their arguments and only return a pointer or a constant.
 */
using d;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
    /// <summary>
    /// Zeroes the first 8 bytes of h before SetAStringValue runs, so the setter starts from a zero
    /// field rather than whatever the memory held, then returns h so the call can be chained.
    /// </summary>
    internal static unsafe AString* InitAString(AString* h, string pString)
    {
        *(long*)(h) = 0L;
        SetAStringValue((ATL.StringData*)(h), pString);

        return h;
    }

    internal static unsafe ATL.IAtlStringMgr* GetStringManager()
    {
        return AfxGetStringManager();
    }

    internal static unsafe void FreeMemory(void* p)
    {
        delete(p);
        return;
    }

    internal static unsafe void* AllocateMemory(ulong nSize)
    {
        return @new(nSize);
    }

    /// <summary>
    /// The placement forms allocate nothing: the size (and, in the tagged form, the tag) is ignored
    /// and the caller's storage address comes back unchanged, so the caller keeps ownership of that
    /// storage.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _Size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNewTagged(ulong _Size, void* _Where, d.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Values that are zero or negative as int pass through unchanged, so zero stays zero and an
    /// existing HRESULT is not wrapped twice; positive values keep their low 16 bits and get
    /// 2147942400u ORed in. Example: x = 5 gives 2147942405, negative as int; x = 70000 keeps 70000
    /// &amp; 65535 = 4464.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint h;
        // The cast to int makes any value with the top bit set count as non-positive, so such
        // values are returned as they are.
        if ((int)x <= 0)
        {
            h = x;
        }
        else
        {
            h = ((x & 65535u) | 2147942400u);
        }

        return (int)(h);
    }

    /// <summary>
    /// There is no normal return: the single code compared below goes to AfxThrowMemoryException,
    /// and every other value reaches AfxThrowOleException with hr passed on unchanged.
    /// </summary>
    internal static void ThrowIfFailed(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDisabled()
    {
        // Always reports false; there is no state behind it.
        return false;
    }

    internal static unsafe void InitCriticalSectionNoOp(ATL.CComCriticalSection* h)
    {
        return;
    }

    /// <summary>
    /// Returns 0 when hso gives a nonzero result. On a zero result it reads GetLastError and
    /// converts it inline with the same rule as HRESULT_FROM_WIN32, so last error 8 becomes
    /// 2147942408 as uint.
    /// </summary>
    internal static unsafe int InitCriticalSection(ATL.CComCriticalSection* h)
    {
        uint n;
        int o = 0;
        if (hso((_RTL_CRITICAL_SECTION*)(h), 0u, 0u) == 0)
        {
            // GetLastError has to be read right after the failed call, before any other call can
            // overwrite the thread's last-error value.
            n = GetLastError();
            uint p;
            if ((int)n <= 0)
            {
                p = n;
            }
            else
            {
                p = ((n & 65535u) | 2147942400u);
            }

            o = (int)(p);
        }

        return o;
    }

    /// <summary>
    /// Always returns 0, because DeleteCriticalSection reports no result; the section must not be
    /// entered again afterwards.
    /// </summary>
    internal static unsafe int DeleteCriticalSectionHandle(ATL.CComCriticalSection* h)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)(h));
        return 0;
    }

    /// <summary>
    /// Returns null when the wrapped pointer is zero. Otherwise it asks SysStringByteLen for the
    /// stored length in bytes and allocates a new BSTR of that length with the same bytes through
    /// SysAllocStringByteLen, so the caller owns a separate copy and must free it.
    /// </summary>
    internal static unsafe char* CopyBstr(ATL.BstrWrapper* h)
    {
        ulong n = (ulong)(*(long*)(h));
        if (n == 0ul)
        {
            return null;
        }

        if (n != 0ul)
        {
            uint o = SysStringByteLen(n);
            return SysAllocStringByteLen(*(long*)(h), o);
        }

        return SysAllocStringByteLen(0l, 0u);
    }

    /// <summary>
    /// Empty here means a null pointer only; a non-null BSTR of length zero counts as not empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(ATL.BstrWrapper* h)
    {
        return *(long*)(h) == 0;
    }

    /// <summary>
    /// Treats h itself as the destination VARIANT and returns VariantCopy's HRESULT unchanged, so
    /// callers must check it.
    /// </summary>
    internal static unsafe int CopyVariant(ATL.CComVariant* h, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)(h), pSrc);
    }

    /// <summary>
    /// Stores the manager pointer in the first 8 bytes of the nil-string data; nothing else in the
    /// object is written.
    /// </summary>
    internal static unsafe void SetNilStringManager(ATL.CNilStringData* h, ATL.IAtlStringMgr* pMgr)
    {
        *(long*)(h) = (long)pMgr;

        return;
    }

    /// <summary>
    /// Copies the first 8 bytes of span into h and returns h so the call can be chained like an
    /// assignment.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CFileTimeSpan* AssignFileTimeSpan(ATL.CFileTimeSpan* h, ATL.CFileTimeSpan* span)
    {
        *(long*)(h) = *(long*)(span);
        return h;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }

    [SpecialName]
    internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* h, CDumpContext* dcSrc)
    {
        return h;
    }

    /// <summary>
    /// Reads the source value first, clears the source and writes the target last. For a self-move
    /// (n == h) the value is cleared and then written back, so it survives. Otherwise h ends at
    /// zero and no longer owns the handle.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* n, ATL.CHandle* h)
    {
        void* o = *(long**)(h);
        *(long*)(h) = default;
        *(long*)(n) = (long)o;
        return n;
    }

    /// <summary>
    /// Overwrites the stored handle without looking at the old one, so a handle already held must
    /// be taken out first, for example with ReleaseHandle.
    /// </summary>
    internal static unsafe void SetHandle(ATL.CHandle* n, void* h)
    {
        *(long*)(n) = (long)h;
        return;
    }

    /// <summary>
    /// Hands the stored value to the caller and zeroes the field, which moves ownership out; a
    /// second call returns null.
    /// </summary>
    internal static unsafe void* ReleaseHandle(ATL.CHandle* h)
    {
        long n = *(long*)(h);
        *(long*)(h) = 0L;
        return (void*)(n);
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* ReturnFactoryReleaser(ATL.CAtlReleaseManagedClassFactories* h)
    {
        return h;
    }

    /// <summary>
    /// Passes fnk's address as a function pointer to _atexit_m.
    /// </summary>
    internal static unsafe void RegisterExitHandler()
    {
        _atexit_m((delegate*<void>)(&fnk));

        return;
    }

    internal static unsafe ATL.IAtlStringMgr* AsStringManager(ATL.CAtlStringMgr* h)
    {
        return (ATL.IAtlStringMgr*)(h);
    }

    /// <summary>
    /// Both InitStaticStringManager and RunStaticStringManagerInit call fns. This form also returns
    /// h, so it can serve as a constructor-style initializer.
    /// </summary>
    internal static unsafe ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* InitStaticStringManager(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* h)
    {
        fns();
        return h;
    }

    internal static unsafe void* GetStaticInitializerPointer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* h)
    {
        return h;
    }

    internal static unsafe void RunStaticStringManagerInit()
    {
        fns();
        return;
    }

    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* h)
    {
        __ExceptionPtrDestroy(h);
        return;
    }

    [SpecialName]
    internal static unsafe std.NativeCppStruct* AssignNativeCppStruct(std.NativeCppStruct* h, std.NativeCppStruct* other)
    {
        return h;
    }

    internal static unsafe void* AllocateBytes(ulong _Bytes)
    {
        return @new(_Bytes);
    }

    internal static unsafe void InitContainerBase(std._Container_base0* h)
    {
        return;
    }

    internal static unsafe void AssignContainerBase(std._Container_base0* h, std._Container_base0* other)
    {
        return;
    }

    internal static unsafe void BindContainerAllocator(std._Container_base0* h, std._Fake_allocator* allocator)
    {
        return;
    }

    /// <summary>
    /// Copies only the first 8 bytes of _Right into h.
    /// </summary>
    internal static unsafe std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* h, std._Iterator_base12* _Right)
    {
        *(long*)(h) = *(long*)(_Right);
        return h;
    }

    internal static unsafe std._Fake_proxy_ptr_impl* InitFakeProxyPtr(std._Fake_proxy_ptr_impl* h, std._Fake_allocator* allocator, std._Container_base0* container)
    {
        return h;
    }

    internal static unsafe void DestroyFakeProxyPtr(std._Fake_proxy_ptr_impl* h)
    {
        return;
    }

    internal static void _Check_memory_order(uint _Order)
    {
        return;
    }

    /// <summary>
    /// Copies the state pointer from _Other into h. Only when that pointer is non-null does it call
    /// hta on it with 1 and memory order value 0, so a null state is shared as null without any
    /// call.
    /// </summary>
    [SpecialName]
    internal static unsafe std.stop_token* AssignStopToken(std.stop_token* h, std.stop_token* _Other)
    {
        std._Stop_state* n;
        long o = *(long*)(_Other);
        *(long*)(h) = o;
        n = (std._Stop_state*)o;
        if (n != null)
        {
            hta((std.sc*)n, 1u, (std.memory_order)0);
        }

        return h;
    }

    /// <summary>
    /// Compares the pointed-to values, not the addresses, and returns one of the two pointers, with
    /// ties going to _Left. Example: 7 and 7 returns _Left; 3 and 9 returns _Right.
    /// </summary>
    internal static unsafe ulong* GetLargerPointer(ulong* _Left, ulong* _Right)
    {
        ulong* h;
        if (*_Left >= *_Right)
        {
            h = _Left;
        }
        else
        {
            h = _Right;
        }

        return h;
    }

    /// <summary>
    /// Assignment ignores other and sets the target count to zero, so a copied object starts with
    /// its own count instead of inheriting the source's. The private and thread-safe variants below
    /// behave the same way.
    /// </summary>
    [SpecialName]
    internal static unsafe ReferenceCount* AssignReferenceCount(ReferenceCount* h, ReferenceCount* other)
    {
        *(int*)(h) = 0;
        return h;
    }

    [SpecialName]
    internal static unsafe PrivateReferenceCount* AssignPrivateReferenceCount(PrivateReferenceCount* h, PrivateReferenceCount* other)
    {
        *(int*)(h) = 0;

        return h;
    }

    /// <summary>
    /// Applies the same zeroing as the assignment helpers without a source object, and returns h.
    /// </summary>
    internal static unsafe ReferenceCount* ResetReferenceCount(ReferenceCount* h)
    {
        *(int*)(h) = 0;
        return h;
    }

    [SpecialName]
    internal static unsafe ThreadSafeReferenceCount* AssignThreadSafeReferenceCount(ThreadSafeReferenceCount* h, ThreadSafeReferenceCount* other)
    {
        *(int*)(h) = 0;
        return h;
    }

    /// <summary>
    /// Starts the holder with a null pointer in its first 8 bytes.
    /// </summary>
    internal static unsafe ReferenceableClass.ProxyHolder* InitProxyHolder(ReferenceableClass.ProxyHolder* h)
    {
        *(long*)(h) = 0l;
        return h;
    }

    /// <summary>
    /// Stores ptr in the first 8 bytes. The tag only selects this overload and is otherwise unused.
    /// </summary>
    internal static unsafe void InitProxyObject(ProxyObject* h, cj tag, ReferenceableClass* ptr)
    {
        *(long*)(h) = (long)ptr;

        return;
    }

    internal static unsafe void ResetFieldLocation(FieldLocation* h)
    {
        return;
    }

    /// <summary>
    /// IsFieldLocationValid and IsFieldLocationInvalid are constants that never look at h, so every
    /// location counts as valid.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFieldLocationValid(FieldLocation* h)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFieldLocationInvalid(FieldLocation* h)
    {
        return false;
    }

    /// <summary>
    /// Each Get...ErrorCode method ignores h and returns a fixed Err value, so the code depends
    /// only on the method called. Several share values: 1 is used here and by the central-model and
    /// corrupted-model getters, and 144 by both already-exists getters.
    /// </summary>
    internal static unsafe Err GetRevitServerErrorCode(RevitServerNativeException* h)
    {
        return (Err)1;
    }

    internal static unsafe void InitRevitServerException(RevitServerNativeException* h)
    {
        // Each Init...Exception method casts the object to ApplicationException, calls htd on it
        // and returns; none of them writes an error code here.
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetRevitServerCommunicationErrorCode(RevitServerCommunicationNativeException* h)
    {
        return (Err)116;
    }

    internal static unsafe void InitRevitServerCommunicationException(RevitServerCommunicationNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitRevitServerInternalException(RevitServerInternalNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetRevitServerLowDiskSpaceErrorCode(RevitServerLowDiskSpaceNativeException* h)
    {
        return (Err)141;
    }

    internal static unsafe void InitRevitServerLowDiskSpaceException(RevitServerLowDiskSpaceNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetRevitServerUnauthorizedErrorCode(RevitServerUnauthorizedNativeException* h)
    {
        return (Err)136;
    }

    internal static unsafe void InitRevitServerUnauthorizedException(RevitServerUnauthorizedNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetRevitServerUnauthenticatedUserErrorCode(RevitServerUnauthenticatedUserNativeException* h)
    {
        return (Err)137;
    }

    internal static unsafe void InitRevitServerUnauthenticatedUserException(RevitServerUnauthenticatedUserNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCollaborationNotAvailableErrorCode(RevitServerCollaborationNotAvailableNativeException* h)
    {
        return (Err)145;
    }

    internal static unsafe void InitCollaborationNotAvailableException(RevitServerCollaborationNotAvailableNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetRevitServerModelAlreadyExistsErrorCode(RevitServerModelAlreadyExistsNativeException* h)
    {
        // Gives the same 144 as GetCentralModelAlreadyExistsErrorCode, so the code value alone
        // cannot tell these two cases apart.
        return (Err)144;
    }

    internal static unsafe void InitRevitServerModelAlreadyExistsException(RevitServerModelAlreadyExistsNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetModelNameBreaksConventionErrorCode(RevitServerModelNameBreaksConventionNativeException* h)
    {
        return (Err)160;
    }

    internal static unsafe void InitModelNameBreaksConventionException(RevitServerModelNameBreaksConventionNativeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelErrorCode(CentralModelException* h)
    {
        return (Err)1;
    }

    internal static unsafe void InitCentralModelException(CentralModelException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetServerModelCorruptedErrorCode(ServerModelCorruptedException* h)
    {
        return (Err)1;
    }

    internal static unsafe void InitServerModelCorruptedException(ServerModelCorruptedException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralFileCommunicationErrorCode(CentralFileCommunicationException* h)
    {
        return (Err)58;
    }

    internal static unsafe void InitCentralFileCommunicationException(CentralFileCommunicationException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelAccessDeniedErrorCode(CentralModelAccessDeniedException* h)
    {
        return (Err)119;
    }

    internal static unsafe void InitCentralModelAccessDeniedException(CentralModelAccessDeniedException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelContentionErrorCode(CentralModelContentionException* h)
    {
        return (Err)118;
    }

    internal static unsafe void InitCentralModelIncompatibleRollbackException(CentralModelIncompatibleRollbackException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelIncompatibleException(CentralModelIncompatibleException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelIncompatibleRelinquishException(CentralModelIncompatibleRelinquishException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelVersionArchivedException(CentralModelVersionArchivedException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelVersionArchivedOnCheckoutElementsException(CentralModelVersionArchivedOnCheckoutElementsException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelVersionArchivedOnCheckoutWorksetsException(CentralModelVersionArchivedOnCheckoutWorksetsException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCheckoutElementsRequestTooLargeErrorCode(CheckoutElementsRequestTooLargeException* h)
    {
        return (Err)157;
    }

    internal static unsafe void InitCheckoutElementsRequestTooLargeException(CheckoutElementsRequestTooLargeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelIncompatibleSTCWithoutSaveException(CentralModelIncompatibleSTCWithoutSaveException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelIncompatibleOverwrittenErrorCode(CentralModelIncompatibleOverwrittenException* h)
    {
        return (Err)121;
    }

    internal static unsafe void InitCentralModelIncompatibleOverwrittenException(CentralModelIncompatibleOverwrittenException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitCentralModelIncompatibleMergeException(CentralModelIncompatibleMergeException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelIsOldVersionErrorCode(CentralModelIsOldVersionException* h)
    {
        return (Err)122;
    }

    internal static unsafe void InitCentralModelIsOldVersionException(CentralModelIsOldVersionException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelMissingErrorCode(CentralModelMissingException* h)
    {
        return (Err)135;
    }

    internal static unsafe void InitCentralModelMissingException(CentralModelMissingException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe void InitOutdatedDirectlyOpenedCentralException(OutdatedDirectlyOpenedCentralException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelHasNewVersionErrorCode(CentralModelHasNewVersionException* h)
    {
        return (Err)134;
    }

    internal static unsafe void InitCentralModelHasNewVersionException(CentralModelHasNewVersionException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    internal static unsafe Err GetCentralModelAlreadyExistsErrorCode(CentralModelAlreadyExistsException* h)
    {
        return (Err)144;
    }

    internal static unsafe void InitCentralModelAlreadyExistsException(CentralModelAlreadyExistsException* h)
    {
        htd((ApplicationException*)(h));
        return;
    }

    [SpecialName]
    internal static unsafe of* AssignOf(of* h, of* other)
    {
        return h;
    }

    /// <summary>
    /// Rounds n up to a multiple of nAlign, which must be a power of two for the mask to work.
    /// Example: n = 13, nAlign = 8 gives (13 + 7) &amp; ~7 = 16, and n = 16 stays 16. A nAlign of 0
    /// gives a mask of 0, so the result is 0.
    /// </summary>
    internal static int AlignSize(int n, uint nAlign)
    {
        return ((n + (int)(nAlign) - 1) & ~((int)(nAlign) - 1));
    }

    /// <summary>
    /// Moves the concept pointer: reads it from _Right, clears _Right, then stores it in h, so
    /// afterwards only h holds it.
    /// </summary>
    internal static unsafe std.pp* MoveAssignPp(std.pp* h, std.ny* _Right)
    {
        OnDetachedField.OnDetachedFieldConcept* n = *(OnDetachedField.OnDetachedFieldConcept**)(_Right);
        *(long*)(_Right) = default;
        *(long*)(h) = (long)n;

        return h;
    }

    /// <summary>
    /// Starts with a null pointer; the second argument only selects the overload.
    /// </summary>
    internal static unsafe std.ny* InitNy(std.ny* h, void* unused)
    {
        *(long*)(h) = default;

        return h;
    }

    internal static unsafe void ResetProxyReference(ATL.ProxyReference* h)
    {
        fzh(h);
        return;
    }

    /// <summary>
    /// GetSixteen and GetEight ignore h and return constants.
    /// </summary>
    internal static unsafe ulong GetSixteen(oe* h)
    {
        return 16ul;
    }

    internal static unsafe ulong GetEight(oe* h)
    {
        return 8ul;
    }

    /// <summary>
    /// Reads the first 8 bytes as a pointer. GetPointerValue below returns the same slot without
    /// clearing it, unlike TakeConceptPointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPointerValue(std.pp* h)
    {
        return *(long**)(h) != null;
    }

    internal static unsafe OnDetachedField.OnDetachedFieldConcept* GetPointerValue(std.pp* h)
    {
        return *(OnDetachedField.OnDetachedFieldConcept**)(h);
    }

    internal static unsafe void ResetSs(std.ss* h)
    {
        return;
    }

    internal static unsafe void ResetSt(std.st* h)
    {
        return;
    }

    internal static unsafe void ResetSu(std.su* h)
    {
        return;
    }

    internal static unsafe void ResetRh(std.rh* h)
    {
        return;
    }

    /// <summary>
    /// Ties also go to _Left: with 4 and 4, the test *_Right &gt;= *_Left holds and _Left is
    /// returned; with 9 and 3, _Right is returned.
    /// </summary>
    internal static unsafe ulong* GetSmallerPointer(ulong* _Left, ulong* _Right)
    {
        ulong* h;
        if (*_Right >= *_Left)
        {
            h = _Left;
        }
        else
        {
            h = _Right;
        }

        return h;
    }

    /// <summary>
    /// The Return... and Cast... helpers do no work. They return the argument, or the same address
    /// read as another type, so the result is the input itself.
    /// </summary>
    internal static unsafe std.vg* ReturnVg(std.vg* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer value stored at n into h without clearing n, so both hold it afterwards.
    /// The tag and _Val1 are not used.
    /// </summary>
    internal static unsafe std.vh* InitVhFromArgs(std.vh* h, std._One_then_variadic_args_t tag, std.vg* _Val1, OnDetachedField.OnDetachedFieldConcept** n)
    {
        *(long*)(h) = *(long*)(n);

        return h;
    }

    /// <summary>
    /// Starts the object with a zero first field; the tag only picks this overload.
    /// </summary>
    internal static unsafe std.vi* InitViEmpty(std.vi* h, std._Zero_then_variadic_args_t tag)
    {
        *(long*)(h) = default;

        return h;
    }

    internal static unsafe sbyte* ReturnSbytePointer(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe int* CastVtToIntPointer(std.vt* _Source)
    {
        return (int*)(_Source);
    }

    internal static unsafe std.ut* ReturnUt(std.ut* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.oz* ReturnOz(std.oz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.vf* CastVhToVf(std.vh* h)
    {
        return (std.vf*)(h);
    }

    internal static unsafe std.vg* CastViToVg(std.vi* h)
    {
        return (std.vg*)(h);
    }

    /// <summary>
    /// Returns the stored concept pointer and zeroes the slot, which passes ownership to the
    /// caller; a second call returns null.
    /// </summary>
    internal static unsafe OnDetachedField.OnDetachedFieldConcept* TakeConceptPointer(std.ny* h)
    {
        long n = *(long*)(h);
        *(long*)(h) = 0L;
        return (OnDetachedField.OnDetachedFieldConcept*)(n);
    }

    internal static unsafe std.vg* CastNyToVg(std.ny* h)
    {
        return (std.vg*)(h);
    }

    internal static unsafe void ResetStBxty(std.st._Bxty* h)
    {
        return;
    }

    internal static unsafe void ResetRhBxty(std.rh._Bxty* h)
    {
        return;
    }

    internal static unsafe std.oz* AssignOzValue(std.oz* h, std.oz* _Al)
    {
        return h;
    }

    internal static unsafe std.ut* CastLvToUt(std.lv* h)
    {
        return (std.ut*)(h);
    }

    internal static unsafe std.oz* CastCdToOz(std.cd* h)
    {
        return (std.oz*)(h);
    }

    internal static unsafe std.oz* CastCdToOzAlt(std.cd* h)
    {
        return (std.oz*)(h);
    }

    /// <summary>
    /// The max-size helpers ignore their argument and return fixed limits: long.MaxValue here and
    /// in GetUtMaxSize, ulong.MaxValue in GetOzMaxSize, and one less than long.MaxValue in
    /// GetLvMaxSize.
    /// </summary>
    internal static unsafe ulong GetCdMaxSize(std.cd* h)
    {
        return long.MaxValue;
    }

    [SpecialName]
    internal static unsafe std.oz* AssignOz(std.oz* h, std.oz* other)
    {
        return h;
    }

    [SpecialName]
    internal static unsafe std.vl* AssignVl(std.vl* h, std.vl* other)
    {
        return h;
    }

    [SpecialName]
    internal static unsafe std.vn* AssignVn(std.vn* h, std.vn* other)
    {
        return h;
    }

    [SpecialName]
    internal static unsafe std.vp* AssignVp(std.vp* h, std.vp* other)
    {
        return h;
    }

    [SpecialName]
    internal static unsafe std.ut* AssignUt(std.ut* h, std.ut* other)
    {
        return h;
    }

    internal static unsafe std.vf* AssignVfFromVg(std.vf* h, std.vg* other)
    {
        return h;
    }

    /// <summary>
    /// _Capacity counts characters without the terminator, so it is raised by one for the
    /// allocation and restored before returning. Example: capacity 15 allocates 16 bytes and the
    /// caller still sees 15. DeallocateSbyteBuffer must get the same restored value.
    /// </summary>
    internal static unsafe sbyte* AllocateSbyteBuffer(std.oz* _Al, ulong* _Capacity)
    {
        *_Capacity += 1;
        void* h = AllocateRawBytes(*_Capacity);
        *_Capacity -= 1;
        return (sbyte*)(h);
    }

    internal static unsafe void AssignSbytePointer(sbyte** _Obj, sbyte** h)
    {
        *_Obj = *h;
        return;
    }

    internal static unsafe OnDetachedField.OnDetachedFieldConcept** ReturnConceptPointerPointer(OnDetachedField.OnDetachedFieldConcept** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ut* ReturnUtArg(std.ut* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The same one-slot growth applies, and each char takes two bytes. Example: capacity 15
    /// becomes 16, 32 bytes are requested, and _Capacity is back at 15 on return.
    /// </summary>
    internal static unsafe char* AllocateCharBuffer(std.ut* _Al, ulong* _Capacity)
    {
        *_Capacity += 1;
        ulong h = *_Capacity;
        // The limit is checked before doubling, because any count above long.MaxValue would
        // overflow ulong when multiplied by 2.
        if (h > long.MaxValue)
        {
            fpb();
        }

        void* n = AllocateRawBytes(h * 2ul);
        *_Capacity -= 1;
        return (char*)(n);
    }

    internal static unsafe void AssignCharPointer(char** _Obj, char** h)
    {
        *_Obj = *h;
        return;
    }

    internal static unsafe char* ReturnCharPointer(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.oz* ReturnOzArg(std.oz* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the old pointer and stores the new one in its place. Example: a slot holding P,
    /// given Q, returns P and now holds Q.
    /// </summary>
    internal static unsafe OnDetachedField.OnDetachedFieldConcept* ExchangeConceptPointer(OnDetachedField.OnDetachedFieldConcept** _Val, void** _New_val)
    {
        long h = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (OnDetachedField.OnDetachedFieldConcept*)(h);
    }

    internal static long GetLongMax()
    {
        return long.MaxValue;
    }

    internal static unsafe std.st* ReturnSt(std.st* _Val)
    {
        return _Val;
    }

    internal static unsafe void AssignCharPointerAlt(char** _Obj, char** h)
    {
        *_Obj = *h;
        return;
    }

    internal static unsafe std.rh* ReturnRh(std.rh* _Val)
    {
        return _Val;
    }

    internal static unsafe void AssignSbytePointerAlt(sbyte** _Obj, sbyte** h)
    {
        *_Obj = *h;
        return;
    }

    internal static unsafe std.ut* CastSsToUt(std.ss* h)
    {
        return (std.ut*)(h);
    }

    internal static unsafe void DestroyStBxty(std.st._Bxty* h)
    {
        return;
    }

    internal static unsafe void DestroySt(std.st* h)
    {
        return;
    }

    internal static unsafe std.ut* AssignUtAlloc(std.ut* h, std.ut* _Al)
    {
        return h;
    }

    internal static unsafe std.oz* CastSuToOz(std.su* h)
    {
        return (std.oz*)(h);
    }

    internal static unsafe std.oz* CastSuToOzAlt(std.su* h)
    {
        return (std.oz*)(h);
    }

    internal static unsafe void DestroyRhBxty(std.rh._Bxty* h)
    {
        return;
    }

    internal static unsafe void DestroyRh(std.rh* h)
    {
        return;
    }

    internal static unsafe ulong GetOzMaxSize(std.oz* allocator)
    {
        return ulong.MaxValue;
    }

    internal static unsafe std.ut* CastLvToUtAlt(std.lv* h)
    {
        return (std.ut*)(h);
    }

    internal static unsafe void AssignLv(std.lv* h, std.lv* _Right)
    {
        return;
    }

    internal static unsafe ulong GetLvMaxSize(std.lv* h)
    {
        // This value is long.MaxValue minus one.
        return 9223372036854775806uL;
    }

    /// <summary>
    /// Mirrors AllocateCharBuffer by adding the terminator slot back and doubling, so capacity 15
    /// frees 32 bytes. _Capacity must be the restored value the allocator left, or the byte count
    /// will not match.
    /// </summary>
    internal static unsafe void DeallocateCharBuffer(std.ut* _Al, char* _Old_ptr, ulong _Capacity)
    {
        gdf(_Old_ptr, (ulong)((_Capacity + 1ul) * 2ul));
        return;
    }

    internal static unsafe void AssignCd(std.cd* h, std.cd* _Right)
    {
        return;
    }

    /// <summary>
    /// Mirrors AllocateSbyteBuffer with one byte per unit, so capacity 15 frees 16 bytes.
    /// </summary>
    internal static unsafe void DeallocateSbyteBuffer(std.oz* _Al, sbyte* _Old_ptr, ulong _Capacity)
    {
        gdf(_Old_ptr, (ulong)(_Capacity + 1ul));
        return;
    }

    /// <summary>
    /// A byte-string unit is one byte, so one byte is copied.
    /// </summary>
    internal static unsafe void CopySbyte(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
        return;
    }

    /// <summary>
    /// Copies one 2-byte char unit.
    /// </summary>
    internal static unsafe void CopyChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
        return;
    }

    internal static unsafe sbyte** ReturnSbytePointerPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Unlike AllocateSbyteBuffer this adds no terminator slot, and *_Count is the exact byte
    /// count; a count of 0 returns null through AllocateRawBytes.
    /// </summary>
    internal static unsafe sbyte* AllocateSbytes(std.oz* _Al, ulong* _Count)
    {
        return (sbyte*)(AllocateRawBytes(*_Count));
    }

    internal static unsafe sbyte** ReturnSbytePointerPointerAlt(sbyte** _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte** ReturnSbytePointerPointerArg(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the pointer held at h into _Location and returns _Location so it can be used again.
    /// </summary>
    internal static unsafe sbyte** AssignSbytePointerReturn(sbyte** _Location, sbyte** h)
    {
        *_Location = *h;

        return _Location;
    }

    /// <summary>
    /// No terminator slot is added here: *_Count chars become *_Count * 2 bytes, so 10 chars
    /// request 20 bytes. Buffers from here are freed by DeallocateCharsByCount with the same count.
    /// </summary>
    internal static unsafe char* AllocateCharsByCount(std.ut* _Al, ulong* _Count)
    {
        ulong h = *_Count;
        if (h > long.MaxValue)
        {
            fpb();
        }

        return (char*)(AllocateRawBytes((ulong)(h * 2ul)));
    }

    internal static unsafe char** ReturnCharPointerPointer(char** _Val)
    {
        return _Val;
    }

    internal static unsafe char** ReturnCharPointerPointerArg(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** AssignCharPointerReturn(char** _Location, char** h)
    {
        *_Location = *h;

        return _Location;
    }

    internal static unsafe char** ReturnCharPointerPointerAlt(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** AssignCharPointerReturnAlt(char** _Location, char** h)
    {
        *_Location = *h;

        return _Location;
    }

    internal static unsafe sbyte** AssignSbytePointerReturnAlt(sbyte** _Location, sbyte** h)
    {
        *_Location = *h;

        return _Location;
    }

    /// <summary>
    /// ResetCharPointer and ResetSbytePointer leave the pointer as it is.
    /// </summary>
    internal static unsafe void ResetCharPointer(char** _Obj)
    {
        return;
    }

    internal static unsafe void ResetSbytePointer(sbyte** _Obj)
    {
        return;
    }

    internal static unsafe std.ut* CastSsToUtAlt(std.ss* h)
    {
        return (std.ut*)(h);
    }

    internal static unsafe ulong GetUtMaxSize(std.ut* allocator)
    {
        return long.MaxValue;
    }

    internal static unsafe void CopySbyteAlt(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
        return;
    }

    internal static unsafe void CopyCharAlt(char* _Left, char* _Right)
    {
        *_Left = *_Right;
        return;
    }

    /// <summary>
    /// Frees _Count * 2 bytes to match AllocateCharsByCount; the sbyte version below passes _Count
    /// bytes unchanged.
    /// </summary>
    internal static unsafe void DeallocateCharsByCount(std.ut* h, char* _Ptr, ulong _Count)
    {
        gdf(_Ptr, (ulong)(_Count * 2ul));
        return;
    }

    internal static unsafe void DeallocateSbytesByCount(std.oz* h, sbyte* _Ptr, ulong _Count)
    {
        gdf(_Ptr, _Count);
        return;
    }

    internal static unsafe void* AllocateRawBytes(ulong _Bytes)
    {
        if (_Bytes == 0ul)
        {
            return null;
        }

        if (_Bytes >= 4096ul)
        {
            return gds(_Bytes);
        }

        return @new(_Bytes);
    }

    /// <summary>
    /// Same as AllocateCharsByCount but takes the count by value: 10 chars request 20 bytes after
    /// the long.MaxValue check.
    /// </summary>
    internal static unsafe char* AllocateCharsRaw(std.ut* h, ulong _Count)
    {
        if (_Count > long.MaxValue)
        {
            fpb();
        }

        return (char*)(AllocateRawBytes(_Count * 2ul));
    }

    internal static unsafe sbyte* AllocateSbytesRaw(std.oz* h, ulong _Count)
    {
        return (sbyte*)(AllocateRawBytes(_Count));
    }

    /// <summary>
    /// Converts a char count to bytes, so 10 gives 20. The guard runs first for the same overflow
    /// reason as in the allocators.
    /// </summary>
    internal static ulong GetCharByteCount(ulong _Count)
    {
        if (_Count > long.MaxValue)
        {
            fpb();
        }

        return _Count * 2ul;
    }

    internal static ulong ReturnCount(ulong _Count)
    {
        return _Count;
    }

    /// <summary>
    /// A null solid with UseNull yields a null native pointer. Any other option throws
    /// ArgumentNullExceptionProxy naming convParam.ArgName. With a null convParam nothing is
    /// written and nothing is thrown, so nativeObj keeps whatever it held.
    /// </summary>
    internal static unsafe void ConvertSolidToNative(SolidProxy managedObj, Geometry** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option == ManagedProxyToNativeOption.UseNull)
                {
                    *nativeObj = null;
                    return;
                }

                // The exception carries a FunctionIdProxy for the conversion routine, the
                // parameter's ArgName and its ToString text.
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGeometryProxyTypeConverter.h", 99, "APIGeometryProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsConstGeometry();
        }
    }

    /// <summary>
    /// Uses the same null rules as ConvertSolidToNative, but a non-null solid is read through
    /// getNativeObjectAsGeometry instead of the const accessor.
    /// </summary>
    internal static unsafe void ConvertSolidToNativeGeometry(SolidProxy managedObj, Geometry** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option == ManagedProxyToNativeOption.UseNull)
                {
                    *nativeObj = null;
                    return;
                }

                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGeometryProxyTypeConverter.h", 120, "APIGeometryProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsGeometry();
        }
    }

    /// <summary>
    /// Same null rules as the solid converters: UseNull gives a null plane, other options throw,
    /// and a null convParam leaves nativeObj untouched.
    /// </summary>
    internal static unsafe void ConvertPlaneToNative(PlaneProxy managedObj, Plane** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option == ManagedProxyToNativeOption.UseNull)
                {
                    *nativeObj = null;
                    return;
                }

                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPlaneProxyTypeConverter.h", 72, "APIPlaneProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsPlane();
        }
    }

    /// <summary>
    /// Same null rules as the geometry converters. A non-null proxy yields
    /// getNativeObjectAsSolidOptions, and the exception names the solid-options converter.
    /// </summary>
    internal static unsafe void ConvertSolidOptionsToNative(SolidOptionsProxy managedObj, SolidOptions** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option == ManagedProxyToNativeOption.UseNull)
                {
                    *nativeObj = null;
                    return;
                }

                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\inc\\APISolidOptionsProxyTypeConverter.h", 82, "APISolidOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsSolidOptions();
        }
    }

    /// <summary>
    /// Stores cs in the block before entering, so LeaveCriticalBlock can find the same section.
    /// Each entry must be matched by one LeaveCriticalBlock on this block, on the same thread.
    /// </summary>
    internal static unsafe DiscardedObjectsHospice.CriticalBlock* EnterCriticalBlock(DiscardedObjectsHospice.CriticalBlock* h, _RTL_CRITICAL_SECTION* cs)
    {
        *(long*)(h) = (long)cs;

        EnterCriticalSection(cs);

        return h;
    }

    /// <summary>
    /// Leaves the section that EnterCriticalBlock stored, so h must come from that call.
    /// </summary>
    internal static unsafe void LeaveCriticalBlock(DiscardedObjectsHospice.CriticalBlock* h)
    {
        LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)(h));
        return;
    }

    internal static unsafe void NoOpRelease(void* unused)
    {
        return;
    }

    /// <summary>
    /// Reads the first 8 bytes of the wrapper as the value.
    /// </summary>
    internal static unsafe long GetInt64Value(Int64Wrapper* h)
    {
        return *(long*)(h);
    }

    /// <summary>
    /// htp runs first in every case, and memory is released only when bit 0 of flags is set. The
    /// same address is returned even after release, so a caller that sets bit 0 must not use it.
    /// </summary>
    internal static unsafe void* DeleteBooleanOperationsUtils(BooleanOperationsUtils* h, uint flags)
    {
        htp(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 16ul);
        }

        return h;
    }

    /// <summary>
    /// Same null rules as the other converters. A non-null curve yields
    /// getNativeObjectAsConstGCurve, and the exception names the curve converter.
    /// </summary>
    internal static unsafe void ConvertCurveToNative(CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option == ManagedProxyToNativeOption.UseNull)
                {
                    *nativeObj = null;
                    return;
                }

                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGCurveProxyTypeConverter.h", 99, "APIGCurveProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsConstGCurve();
        }
    }
}
