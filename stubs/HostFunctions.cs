// Stand-in for the host program's native core: the Win32, OLE and MFC calls, proxy links, the
// discard queue and the native destructors that the library calls. It keeps real state where the
// library's jobs rest on it; the host's own objects are not rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.Revit.Proxy.Exceptions;

internal unsafe partial class Module1
{
    [ThreadStatic]
    private static uint s_lastError;

    /// <summary>
    /// InitializeCriticalSectionEx: the section's first word holds a handle to a lock object.
    /// Fails with ERROR_INVALID_PARAMETER (87) on a null section.
    /// </summary>
    internal static int hso(_RTL_CRITICAL_SECTION* cs, uint spinCount, uint flags)
    {
        if (cs == null)
        {
            s_lastError = 87u;
            return 0;
        }
        *(nint*)cs = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
        return 1;
    }

    internal static uint GetLastError() => s_lastError;

    private static object LockOf(_RTL_CRITICAL_SECTION* cs) => GCHandle.FromIntPtr(*(nint*)cs).Target;

    internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* cs) => Monitor.Enter(LockOf(cs));
    internal static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* cs) => Monitor.Exit(LockOf(cs));

    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* cs)
    {
        GCHandle.FromIntPtr(*(nint*)cs).Free();
        *(nint*)cs = 0;
    }

    private static readonly nint s_stringManager = (nint)NativeMemory.AllocZeroed(8);

    internal static ATL.IAtlStringMgr* AfxGetStringManager() => (ATL.IAtlStringMgr*)s_stringManager;
    internal static void AfxThrowMemoryException() => throw new OutOfMemoryException();
    internal static void AfxThrowOleException(int hr) => throw new COMException("OLE error " + hr.ToString("X8"), hr);

    internal static int _atexit_m(delegate*<void> function)
    {
        nint address = (nint)function;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)address)();
        return 0;
    }

    /// <summary>
    /// The runtime's exit and string-manager set-up; the stand-in has nothing to set up.
    /// </summary>
    internal static void fnk() { }
    internal static void fns() { }

    /// <summary>
    /// Adds to the count of stop tokens that share a stop state, its first 32-bit word.
    /// </summary>
    internal static void hta(std.sc* state, uint count, std.memory_order order)
    {
        Interlocked.Add(ref *(int*)state, (int)count);
    }

    internal static void fvl(APIDBAPI.XYZ* target, APIDBAPI.XYZ* source) => *target = *source;

    internal static bool hbw(CoordinateSystems.bcq* left, CoordinateSystems.bcr* right) => *(long*)left == *(long*)right;
    internal static bool hby(CoordinateSystems.bcs* left, CoordinateSystems.AvuNative* right) => *(long*)left == *(long*)right;

    /// <summary>
    /// The address of a vector's first element, from its first pointer word.
    /// </summary>
    internal static void* hvm(long first) => (void*)first;

    internal static void CopyNativeHandle(NativeHandleValue* target, NativeHandleValue* source) => *(long*)target = *(long*)source;

    /// <summary>
    /// Copies one 8-byte macro data object into another.
    /// </summary>
    internal static void htb(ATL.dl* target, ATL.dl* source) => *(long*)target = *(long*)source;

    /// <summary>
    /// A proxy link is one pointer word that holds its target, or null.
    /// </summary>
    internal static ReferenceableClass* ToReferenceableClass(ReferenceableClass* p) => p;
    internal static void ConstructProxyLink(ProxyLink* link, ReferenceableClass* target) => *(ReferenceableClass**)link = target;
    internal static ReferenceableClass* GetProxyLinkTarget(ProxyLink* link) => *(ReferenceableClass**)link;
    internal static void ReleaseProxyLink(ProxyLink* link) => *(ReferenceableClass**)link = null;
    internal static bool gzd(ProxyLinkWrapper* link) => *(ReferenceableClass**)link != null;
    internal static void AssignProxyLinkWrapper(ProxyLinkWrapper* target, ProxyLinkWrapper* source) => *(long*)target = *(long*)source;

    internal static void MoveProxyLinkWrapper(ProxyLinkWrapper* target, ProxyLinkWrapper* source)
    {
        long link = *(long*)source;
        *(long*)source = 0L;
        *(long*)target = link;
    }

    internal static void validateManagedInstance(void* handle)
    {
        if (handle == null)
        {
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy("HostFunctions.cs", 108, "validateManagedInstance"), "The managed object is no longer linked to a native object.");
        }
    }

    internal static void validateNativeInstance(void* target)
    {
        if (target == null)
        {
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy("HostFunctions.cs", 116, "validateNativeInstance"), "The native object is no longer valid.");
        }
    }

    /// <summary>
    /// The discard queue: while the host has an owner, finalizers hand objects to the owner's
    /// hospice, which keeps them for the host to destroy later. There is no owner and the flag is
    /// off until a test sets them.
    /// </summary>
    internal static void* DiscardedObjectsOwner;
    internal static bool HostFlag;
    internal static readonly List<(nint Hospice, nint Object)> DiscardedObjects = new List<(nint, nint)>();

    internal static void* GetDiscardedObjectsOwner() => DiscardedObjectsOwner;
    internal static DiscardedObjectsHospice* GetDiscardedObjectsHospice(void* owner) => (DiscardedObjectsHospice*)owner;
    internal static bool IsFlagSet() => HostFlag;

    private static void Discard(DiscardedObjectsHospice* hospice, void* discarded)
    {
        lock (DiscardedObjects)
        {
            DiscardedObjects.Add(((nint)hospice, (nint)discarded));
        }
    }

    internal static void DiscardInCanvasControlData(DiscardedObjectsHospice* hospice, InCanvasControlData* p) => Discard(hospice, p);
    internal static void DiscardReferenceWithContext(DiscardedObjectsHospice* hospice, ReferenceWithContext* p) => Discard(hospice, p);
    internal static void DiscardTemporaryGraphicsManager(DiscardedObjectsHospice* hospice, TemporaryGraphicsManager* p) => Discard(hospice, p);
    internal static void glc(DiscardedObjectsHospice* hospice, FaceSecondDerivatives* p) => Discard(hospice, p);

    // The host's destructors: a stand-in object holds nothing to tear down, so each does nothing.
    internal static void DestructInCanvasControlData(InCanvasControlData* p) { }
    internal static void DestructReferenceWithContext(ReferenceWithContext* p) { }
    internal static void DestructTemporaryGraphicsManager(TemporaryGraphicsManager* p) { }
    internal static void DestructCurveAPIUtils(CurveAPIUtils* p) { }
    internal static void DestructLabelUtils(LabelUtils* p) { }
    internal static void DestructReferenceIntersector(ReferenceIntersector* p) { }
    internal static void DestructTransformAPIUtils(TransformAPIUtils* p) { }
    internal static void DestructTransientGRepKeeper(TransientGRepKeeper* p) { }
    internal static void DestroyReferenceWithContext(ReferenceWithContext* p) { }
    internal static void DestroyFailureMessage(FailureMessage* p) { }
    internal static void DestroyArc(GArc* p) { }
    internal static void DestroyDoubleParameterValue(DoubleParameterValue* p) { }
    internal static void DestroySpecialParameterValue(SpecialParameterValue* p) { }
    internal static void DestroyGeometry(Geometry* p) { }
    internal static void DestroyHermiteSpline(GHermiteSpline* p) { }
    internal static void DestroyLine(GLine* p) { }
    internal static void DestroyNurbSpline(GNurbSpline* p) { }
    internal static void DestroyPick(Pick* p) { }
    internal static void DestroyRenderingAsset(RenderingAsset* p) { }
    internal static void DestroyVertexPair(VertexPair* p) { }
    internal static void DestroyStdArt(std.StdArtBuffer* p) { }
    internal static void DestroyStdAul(std.StdAulBuffer* p) { }
    internal static void __ExceptionPtrDestroy(void* p) { }
    internal static void hvj(CurveLoop* p) { }
    internal static void htd(ApplicationException* p) { }
    internal static void htp(BooleanOperationsUtils* p) { }
    internal static void hvb(GRepHolder* p) { }
    internal static void hyc(ATL.dl* p) { }
    internal static void fzh(ATL.ProxyReference* p) { }
    internal static void hfi(std.bfq* p) { }
    internal static void hfo(std.bgc* p) { }
    internal static void hib(std.bcv* p) { }
    internal static void hie(std.bfr* p) { }
    internal static void hij(std.bat* p) { }
    internal static void hio(std.bfj* p) { }
}
