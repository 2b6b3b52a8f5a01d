/*
 * Converts values between managed proxy objects and native engine objects, and manages the native
 * handle slots those objects live in. FromNative methods read a native value or handle into a
 * proxy, and ToNative methods write a proxy into native storage, mostly by passing the work to
 * Convert or Create helpers. An owning handle is a pointer-sized slot where zero means empty. Take
 * empties the slot and returns the pointer, Peek reads it without changing ownership, Move
 * transfers it between slots, and Release disposes of the object and zeroes the slot. The Delete
 * methods destroy an object and then free its memory or not, depending on flag bits. The GC handle
 * helpers let native storage keep a managed object alive until the handle is freed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Structure.StructuralSections;
using Autodesk.Revit.Proxy.DB.Visual;


internal partial class Module1
{
    /// <summary>
    /// Plain value copy with no ownership involved; IntFromNativeImplicit does the same but carries
    /// the implicit tag.
    /// </summary>
    internal static unsafe void IntFromNative(int* nativeObj, ref int managedObj)
    {
        managedObj = *nativeObj;
    }

    /// <summary>
    /// The first eight bytes of the handle are its pointer slot, so zero means the handle owns
    /// nothing. In that case the proxy is set to null and CreateSolidProxy is never given an empty
    /// handle. SolidFromNativeOwned applies the same test under the owner tag.
    /// </summary>
    internal static unsafe void SolidFromNative(SolidBodyHandle* nativeObj, ref SolidProxy managedObj)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateSolidProxy(nativeObj, ref managedObj);
    }

    /// <summary>
    /// managedObj is passed on without ref, so the conversion writes through the CurveLoop** slot
    /// but cannot replace the caller's proxy variable.
    /// </summary>
    internal static unsafe void CurveLoopToNative(ref CurveLoopProxy managedObj, CurveLoop** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertCurveLoopToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void VertexPairSetToNative(ref ICollection<VertexPairProxy> managedObj, crs_impl.NativeVertexPairSet* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // The default tag value carries no data. Only its type matters: it decides which
        // ConvertVertexPairSetToNative overload receives the collection, and the collection is
        // handed on by ref.
        _api_proxytype_tag_set tag = default;
        ConvertVertexPairSetToNative(ref managedObj, nativeObj, convParam, tag);
    }

    internal static unsafe void AddInIdToNative(ref AddInIdProxy managedObj, AddInId** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertAddInIdToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// GetAStringChars yields a char pointer, and the string(char*) constructor copies characters
    /// up to the first null character. The managed string therefore keeps its own copy after the
    /// native buffer changes.
    /// </summary>
    internal static unsafe void StringFromNative(AString* nativeObj, ref string managedObj)
    {
        managedObj = new string(GetAStringChars(nativeObj));
    }

    internal static unsafe void ExportLayerKeyToNative(ref ExportLayerKeyProxy managedObj, ExportLayerKey** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertExportLayerKeyToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ModifierTypeListFromNative(BboSourceHandle* nativeObj, ref IList<ModifierTypeProxy> managedObj)
    {
        // The array tag type, rather than any value, decides which ConvertModifierTypeList
        // overload fills the managed list through ref.
        _api_proxytype_tag_arr tag = default;
        ConvertModifierTypeList(nativeObj, ref managedObj, tag);
    }

    internal static unsafe void ElementIdFromNative(ElementId* nativeObj, ref ElementIdProxy managedObj)
    {
        // ElementId is read straight through the pointer and wrapped. The value is not owned, so
        // no slot is cleared, unlike the handle readers further down.
        managedObj = new ElementIdProxy(*nativeObj);
    }

    internal static unsafe void CurveLoopListToNative(ref IList<CurveLoopProxy> managedObj, CurveLoopListNative* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // The ownerarrref tag type picks the ConvertCurveLoopList overload for this list kind.
        // VertexPairSetListToNative passes the plain arr tag instead.
        _api_proxytype_tag_ownerarrref tag = default;
        ConvertCurveLoopList(ref managedObj, nativeObj, convParam, tag);
    }

    internal static unsafe void FrameToNative(ref FrameProxy managedObj, Frame** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertFrameToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void VertexPairSetListToNative(ref IList<ICollection<VertexPairProxy>> managedObj, VertexPairSetListNative* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_arr tag = default;
        ConvertVertexPairSetListToNative(ref managedObj, nativeObj, convParam, tag);
    }

    internal static unsafe void StringToNative(ref string managedObj, AString* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertStringToNative(managedObj, nativeObj, convParam, default);
    }

    internal static unsafe void ForgeTypeIdToNative(ref ForgeTypeIdProxy managedObj, ForgeTypeId** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertForgeTypeIdToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// The managed enum's integer is written unchanged into the first four bytes of the native
    /// enum, so members correspond by number. For example, a managed value of 3 becomes native 3.
    /// convParam is not read, and a number with no matching member is copied as it is. The other
    /// enum writers below use the same copy.
    /// </summary>
    internal static unsafe void BuildingTypeToNative(ref gbXMLBuildingTypeProxy managedObj, gbXMLBuildingType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void SectionShapeToNative(ref StructuralSectionShapeProxy managedObj, StructuralSectionShape.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void FailureSeverityToNative(ref FailureSeverityProxy managedObj, FailureSeverity.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void BoolFromNative(bool* nativeObj, ref bool managedObj)
    {
        // The raw byte is read instead of the bool, so any nonzero byte from native code becomes
        // true. For example, 0x02 gives true and 0x00 gives false.
        managedObj = *(byte*)nativeObj != 0;
    }

    internal static unsafe DoubleParameterValueHandle* MoveDoubleParameterValue(DoubleParameterValueHandle* h, DoubleParameterValueHolder* o, void* unused)
    {
        // Moves the pointer from holder o into handle h and sets o to null, so afterwards only h
        // owns the object and releasing o frees nothing. Whatever h held before is overwritten
        // without being released, so h should be empty on entry. The third argument is ignored.
        DoubleParameterValue* n = *(DoubleParameterValue**)o;
        *(DoubleParameterValue**)o = null;
        *(DoubleParameterValue**)h = n;
        return h;
    }

    internal static unsafe DoubleParameterValueHandle* MoveSpecialParameterValue(DoubleParameterValueHandle* h, SpecialParameterValueHolder* o, void* unused)
    {
        // Same move as MoveDoubleParameterValue, but the source is a SpecialParameterValue holder
        // and the target is a handle typed for DoubleParameterValue. Only the pointer bits are
        // moved; nothing is converted.
        SpecialParameterValue* n = *(SpecialParameterValue**)o;
        *(SpecialParameterValue**)o = null;
        *(SpecialParameterValue**)h = n;
        return h;
    }

    /// <summary>
    /// MarshalAs U1 makes the result cross into native code as a single byte. The check is true
    /// only when the pointer slot is zero, and the second argument is ignored.
    /// IsNullReferenceWithContextHandle and IsNullReferenceHandle work the same way on their own
    /// slot types.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullElementFilterHandle(ElementFilterHandle* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullReferenceWithContextHandle(ReferenceWithContextHandle* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    /// <summary>
    /// managedObj is forwarded by value, so ConvertView3DToNative fills the DBView3d** slot and
    /// leaves the caller's reference as it was.
    /// </summary>
    internal static unsafe void View3DToNative(ref View3DProxy managedObj, DBView3d** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertView3DToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void FindReferenceTargetToNative(ref FindReferenceTargetProxy managedObj, FindReferenceTarget.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ElementIdSetToNative(ref ICollection<ElementIdProxy> managedObj, crs_impl.ElementIdSetNative* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_set tag = default;
        ConvertElementIdSetToNative(ref managedObj, nativeObj, convParam, tag);
    }

    internal static unsafe void ElementFilterToNative(ref ElementFilterProxy managedObj, ElementFilter** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertElementFilterToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void FindReferenceTargetFromNative(FindReferenceTarget.Enum* nativeObj, ref FindReferenceTargetProxy managedObj)
    {
        // Reverse of FindReferenceTargetToNative: the native integer is cast to the managed enum
        // without checking that it names a defined member.
        managedObj = (FindReferenceTargetProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReferenceWithContextListFromNative(ReferenceWithContextListNative* nativeObj, ref IList<ReferenceWithContextProxy> managedObj)
    {
        // The ownerarr tag type selects the ConvertReferenceWithContextList overload that builds
        // the managed list.
        _api_proxytype_tag_ownerarr tag = default;
        ConvertReferenceWithContextList(nativeObj, ref managedObj, tag);
    }

    /// <summary>
    /// A zero handle gives null; otherwise the conversion takes the object over and clears the
    /// handle.
    /// </summary>
    internal static unsafe void ReferenceWithContextFromNative(ReferenceWithContextHandle* nativeObj, ref ReferenceWithContextProxy managedObj)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            ConvertNativeToReferenceWithContext(nativeObj, ref managedObj);
    }

    internal static unsafe void ElementFilterFromNative(ElementFilterHandle* nativeObj, ref ElementFilterProxy managedObj)
    {
        // A zero slot gives null. Otherwise CreateElementFilterProxy receives the handle itself
        // rather than the filter pointer that PeekElementFilter or TakeElementFilter would return.
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateElementFilterProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void ElementIdSetFromNative(crs_impl.ElementIdSetNative* nativeObj, ref ICollection<ElementIdProxy> managedObj)
    {
        _api_proxytype_tag_set tag = default;
        // Counterpart of ElementIdSetToNative that runs in the managed direction; the same set tag
        // type picks the overload.
        ConvertElementIdSetToManaged(nativeObj, ref managedObj, tag);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullReferenceHandle(ReferenceHandle* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    internal static unsafe void ReferenceFromNative(ReferenceHandle* nativeObj, ref ReferenceProxy managedObj)
    {
        // The ReferenceHandle slot holds the Pick pointer that TakePick, PeekPick and ReleasePick
        // work on. A zero slot gives a null proxy, and CreateReferenceProxy is not called.
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateReferenceProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void TransformFromNative(TransformHandle* nativeObj, ref TransformProxy managedObj)
    {
        // TransformHandle wraps the Trf pointer used by TakeTrf and ReleaseTrf.
        // TransformFromTrfNative, by contrast, receives a bare Trf* and does no zero test.
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateTransformProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void TemporaryGraphicsManagerFromNative(TemporaryGraphicsManager* nativeObj, ref TemporaryGraphicsManagerProxy managedObj)
    {
        // The argument is a raw object pointer, not a handle slot, so there is no zero test before
        // the proxy is created. GeometryElementFromNative does the same with a GRep pointer.
        CreateTemporaryGraphicsManagerProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void InCanvasControlDataToNative(ref InCanvasControlDataProxy managedObj, InCanvasControlData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertInCanvasControlDataToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void IntSetFromNative(crs_impl.IntSetNative* nativeObj, ref ICollection<int> managedObj)
    {
        _api_proxytype_tag_set tag = default;
        // The set tag type selects the ConvertIntSetToManaged overload, which fills the caller's
        // collection through ref.
        ConvertIntSetToManaged(nativeObj, ref managedObj, tag);
    }

    internal static unsafe void GeometryObjectListToNative(ref IList<GeometryObjectProxy> managedObj, GeometryObjectListNative* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_arr tag = default;
        // The arr tag type selects the list overload of ConvertGeometryObjectListToNative.
        ConvertGeometryObjectListToNative(ref managedObj, nativeObj, convParam, tag);
    }

    internal static unsafe void GeometryElementFromNative(GRep* nativeObj, ref GeometryElementProxy managedObj)
    {
        CreateGeometryElementProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void DisposeStdArt(std.StdArtBuffer* h)
    {
        DestroyStdArt(h);
    }

    internal static unsafe void ReleaseSpecialParameterValue(SpecialParameterValueHolder* h)
    {
        // A null pointer skips cleanup, but the slot is zeroed in every case. A second call on the
        // same holder therefore destroys nothing more. Destroy runs before Free because the
        // object's members must be torn down while its memory is still allocated.
        SpecialParameterValue* n = *(SpecialParameterValue**)h;
        if (n != null)
        {
            DestroySpecialParameterValue(n);
            FreeSpecialParameterValue(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe void ReleaseDoubleParameterValue(DoubleParameterValueHolder* h)
    {
        // Same two-step release as ReleaseSpecialParameterValue, here for a DoubleParameterValue
        // holder.
        DoubleParameterValue* n = *(DoubleParameterValue**)h;
        if (n != null)
        {
            DestroyDoubleParameterValue(n);
            FreeDoubleParameterValue(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe CurveLoop* TakeCurveLoop(CurveLoopHandle* h)
    {
        // Take pattern: the pointer is returned and the slot is zeroed, so the caller now answers
        // for the object and a later release through this handle finds nothing to free. An empty
        // slot simply returns null.
        CurveLoop* n = *(CurveLoop**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe ReferenceWithContext* TakeReferenceWithContext(ReferenceWithContextHandle* h)
    {
        ReferenceWithContext* n = *(ReferenceWithContext**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe void ReleaseReferenceWithContext(ReferenceWithContextHandle* h)
    {
        // After the destructor, the memory is returned through a sized delete of 24 bytes instead
        // of a separate free function. In C++ the size given to a sized delete must match the
        // allocation of this type.
        ReferenceWithContext* n = *(ReferenceWithContext**)h;
        if (n != null)
        {
            DestroyReferenceWithContext(n);
            delete(n, 24ul);
        }
        *(long*)h = 0L;
    }

    internal static unsafe ElementFilter* TakeElementFilter(ElementFilterHandle* h)
    {
        // Take form for filters: returns the pointer and leaves the handle empty.
        ElementFilter* n = *(ElementFilter**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe ElementFilter* PeekElementFilter(ElementFilterHandle* h)
    {
        // Peek reads the pointer but leaves the slot set, so the handle keeps ownership. The
        // returned pointer is only usable while the handle still holds the object.
        return *(ElementFilter**)h;
    }

    internal static unsafe FaceSecondDerivatives* TakeFaceSecondDerivatives(FaceSecondDerivativesHandle* h)
    {
        // Same Take pattern, applied to the FaceSecondDerivatives slot.
        FaceSecondDerivatives* n = *(FaceSecondDerivatives**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe void ReleaseFaceSecondDerivatives(FaceSecondDerivativesHandle* h)
    {
        // The slot's pointer goes directly to a sized 72-byte delete with no separate destroy
        // call, and the slot is zeroed afterwards.
        delete(*(void**)h, 72ul);
        *(long*)h = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGCHandle(GCHandleRef* h)
    {
        // The slot holds the IntPtr form of a GCHandle. FromIntPtr rebuilds the handle, and Free
        // releases it so the target can be collected. FromIntPtr throws on a zero value, so a
        // second call after the slot has been zeroed raises an exception instead of freeing the
        // same handle twice.
        IntPtr n = (IntPtr)(*(long*)h);
        GCHandle handle = GCHandle.FromIntPtr(n);
        handle.Free();
        *(long*)h = 0;
    }

    internal static unsafe GCHandleRef* CopyGCHandle(GCHandleRef* h, GCHandleRef* r)
    {
        // Allocates a second, independent normal handle to r's target instead of sharing r's
        // handle value. h and r must therefore each be freed with FreeGCHandle. Whatever h held
        // before is overwritten.
        IntPtr n = (IntPtr)(*(long*)r);
        GCHandle p = GCHandle.FromIntPtr(n);
        nint o = (nint)GCHandle.Alloc(p.Target);
        *(long*)h = o;
        return h;
    }

    internal static unsafe void DisposeStdAul(std.StdAulBuffer* h)
    {
        DestroyStdAul(h);
    }

    internal static unsafe void ReleaseFailureMessage(FailureMessageHandle* h)
    {
        // After destruction, the memory is returned through a 184-byte sized delete, the same size
        // DeleteFailureMessage uses.
        FailureMessage* n = *(FailureMessage**)h;
        if (n != null)
        {
            DestroyFailureMessage(n);
            delete(n, 184ul);
        }
        *(long*)h = 0L;
    }

    internal static unsafe FailureMessageHandle* MoveFailureMessage(FailureMessageHandle* h, FailureMessageHandle* o)
    {
        // Moves the message pointer from o to h and sets o to null. The previous content of h is
        // overwritten without being released.
        FailureMessage* n = *(FailureMessage**)o;
        *(FailureMessage**)o = null;
        *(FailureMessage**)h = n;
        return h;
    }

    internal static unsafe Pick* TakePick(ReferenceHandle* h)
    {
        // Take form for Pick objects kept in a ReferenceHandle slot.
        Pick* n = *(Pick**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe Pick* PeekPick(ReferenceHandle* h)
    {
        return *(Pick**)h;
    }

    internal static unsafe void ReleasePick(ReferenceHandle* h)
    {
        Pick* n = *(Pick**)h;
        if (n != null)
        {
            DestroyPick(n);
            FreePick(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe void NoOpAvu(CoordinateSystems.AvuNative* h)
    {
    }

    internal static unsafe Trf* TakeTrf(TransformHandle* h)
    {
        Trf* n = *(Trf**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe void ReleaseTrf(TransformHandle* h)
    {
        // DeleteTrf receives the slot's pointer as it is, and the slot is set to null afterwards,
        // so TakeTrf then returns null.
        DeleteTrf(*(Trf**)h);
        *(Trf**)h = null;
    }

    internal static unsafe GNurbSpline* TakeNurbSpline(NurbSplineHandle* h)
    {
        // The NurbSpline, Line, HermiteSpline, Arc, RenderingAsset and Geometry groups below each
        // repeat the same Take, Peek and Release trio over their own handle type. Release destroys
        // first, then frees, then zeroes.
        GNurbSpline* n = *(GNurbSpline**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe GNurbSpline* PeekNurbSpline(NurbSplineHandle* h)
    {
        return *(GNurbSpline**)h;
    }

    internal static unsafe void ReleaseNurbSpline(NurbSplineHandle* h)
    {
        GNurbSpline* n = *(GNurbSpline**)h;
        if (n != null)
        {
            DestroyNurbSpline(n);
            FreeNurbSpline(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe GLine* TakeLine(LineHandle* h)
    {
        GLine* n = *(GLine**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe GLine* PeekLine(LineHandle* h)
    {
        return *(GLine**)h;
    }

    internal static unsafe void ReleaseLine(LineHandle* h)
    {
        GLine* n = *(GLine**)h;
        if (n != null)
        {
            DestroyLine(n);
            FreeLine(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe GHermiteSpline* TakeHermiteSpline(HermiteSplineHandle* h)
    {
        GHermiteSpline* n = *(GHermiteSpline**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe GHermiteSpline* PeekHermiteSpline(HermiteSplineHandle* h)
    {
        return *(GHermiteSpline**)h;
    }

    internal static unsafe void ReleaseHermiteSpline(HermiteSplineHandle* h)
    {
        GHermiteSpline* n = *(GHermiteSpline**)h;
        if (n != null)
        {
            DestroyHermiteSpline(n);
            FreeHermiteSpline(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe GArc* TakeArc(ArcHandle* h)
    {
        GArc* n = *(GArc**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe GArc* PeekArc(ArcHandle* h)
    {
        return *(GArc**)h;
    }

    internal static unsafe void ReleaseArc(ArcHandle* h)
    {
        GArc* n = *(GArc**)h;
        if (n != null)
        {
            DestroyArc(n);
            FreeArc(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe RenderingAsset* TakeRenderingAsset(AssetHandle* h)
    {
        RenderingAsset* n = *(RenderingAsset**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe RenderingAsset* PeekRenderingAsset(AssetHandle* h)
    {
        return *(RenderingAsset**)h;
    }

    internal static unsafe void ReleaseRenderingAsset(AssetHandle* h)
    {
        RenderingAsset* n = *(RenderingAsset**)h;
        if (n != null)
        {
            DestroyRenderingAsset(n);
            FreeRenderingAsset(n);
        }
        *(long*)h = 0L;
    }

    internal static unsafe GBRep* TakeBRep(SolidBodyHandle* h)
    {
        // The SolidBodyHandle slot holds a GBRep pointer. SolidFromNative tests this same slot for
        // zero before a proxy is made.
        GBRep* n = *(GBRep**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe GBRep* PeekBRep(SolidBodyHandle* h)
    {
        return *(GBRep**)h;
    }

    /// <summary>
    /// Only the first eight bytes are zeroed and h is returned; anything the slot pointed to is not
    /// released. ResetElementIdSet does the same for an element id set.
    /// </summary>
    internal static unsafe crs_impl.NativeVertexPairSet* ResetVertexPairSet(crs_impl.NativeVertexPairSet* h)
    {
        *(long*)h = 0L;
        return h;
    }

    internal static unsafe GCurve* TakeCurve(CurveHandle* h)
    {
        GCurve* n = *(GCurve**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe GCurve* PeekCurve(CurveHandle* h)
    {
        return *(GCurve**)h;
    }

    internal static unsafe CurveHandle* MoveCurve(CurveHandle* h, CurveHandle* o)
    {
        // Moves the curve pointer from o to h and sets o to null. h should be empty first, because
        // its old pointer is overwritten without being released.
        GCurve* n = *(GCurve**)o;
        *(GCurve**)o = null;
        *(GCurve**)h = n;
        return h;
    }

    internal static unsafe Geometry* TakeGeometry(GeometryHandle* h)
    {
        Geometry* n = *(Geometry**)h;
        *(long*)h = 0L;
        return n;
    }

    internal static unsafe Geometry* PeekGeometry(GeometryHandle* h)
    {
        return *(Geometry**)h;
    }

    internal static unsafe void ReleaseGeometry(GeometryHandle* h)
    {
        Geometry* n = *(Geometry**)h;
        if (n != null)
        {
            DestroyGeometry(n);
            FreeGeometry(n);
        }
        *(long*)h = 0L;
    }

    /// <summary>
    /// Keeps the Type object alive with a normal GC handle and stores the handle value in the box;
    /// the box must later be freed with FreeGCHandle, or the object is never collected.
    /// </summary>
    internal static unsafe APIUnmanagedBoxes.UnmanagedBox* AllocGCHandle(APIUnmanagedBoxes.UnmanagedBox* h, System.Type pObject)
    {
        // GCHandle.Alloc with one argument creates a Normal handle, which keeps the target alive
        // without pinning it. The stored number is the handle's opaque value, not the object's
        // address.
        nint n = (nint)GCHandle.Alloc(pObject);
        *(long*)h = n;
        return h;
    }

    internal static unsafe crs_impl.ElementIdSetNative* ResetElementIdSet(crs_impl.ElementIdSetNative* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// h is zeroed before the copy, so any earlier bits are dropped rather than released, and
    /// CopyNativeHandle always starts from an empty destination.
    /// </summary>
    internal static unsafe NativeHandleValue* CopyHandleFrom(NativeHandleValue* h, NativeHandleValue* other)
    {
        *(long*)h = 0;
        CopyNativeHandle(h, other);
        return h;
    }

    /// <summary>
    /// Scalar-deleting pattern: the destructor always runs. Flag bit 1 also frees the memory; bit 4
    /// then chooses a sized 32-byte delete over the type's own free. With bit 1 clear only
    /// the destructor runs, for objects whose memory is owned elsewhere. Example: flags 5 destroys
    /// and deletes 32 bytes; flags 1 destroys and calls FreeDoubleParameterValue; flags 0 only
    /// destroys.
    /// </summary>
    internal static unsafe void* DeleteDoubleParameterValue(DoubleParameterValue* h, uint flags)
    {
        DestroyDoubleParameterValue(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeDoubleParameterValue(h);
            else
                delete(h, 32ul);
        }
        // The pointer is returned even when its memory has just been freed. Callers may compare it
        // but must not read through it.
        return h;
    }

    /// <summary>
    /// Uses the same flag handling as DeleteDoubleParameterValue, including the 32-byte size for
    /// the sized delete.
    /// </summary>
    internal static unsafe void* DeleteSpecialParameterValue(SpecialParameterValue* h, uint flags)
    {
        DestroySpecialParameterValue(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeSpecialParameterValue(h);
            else
                delete(h, 32ul);
        }
        return h;
    }

    internal static unsafe ProxyLinkGuard* MoveProxyLinkGuard(ProxyLinkGuard* h, ProxyLinkGuard* other)
    {
        // The guard is reinterpreted as a ProxyLinkWrapper, so both types must share that memory
        // layout. MoveProxyLinkWrapper does the actual move.
        MoveProxyLinkWrapper((ProxyLinkWrapper*)h, (ProxyLinkWrapper*)other);
        return h;
    }

    /// <summary>
    /// Bit 4 is ignored here: whenever bit 1 is set, the memory goes through the 184-byte sized
    /// delete. For example, flags 1 and flags 5 both destroy and delete, while flags 4 only
    /// destroys.
    /// </summary>
    internal static unsafe void* DeleteFailureMessage(FailureMessage* h, uint flags)
    {
        DestroyFailureMessage(h);
        if ((flags & 1) != 0)
            delete(h, 184ul);
        return h;
    }

    /// <summary>
    /// The Pick, NurbSpline, Line, HermiteSpline, Arc, RenderingAsset, VertexPair and Geometry
    /// deleters all follow the two-bit scheme, each with its own byte count for the sized delete.
    /// </summary>
    internal static unsafe void* DeletePick(Pick* h, uint flags)
    {
        DestroyPick(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreePick(h);
            else
                delete(h, 48ul);
        }
        return h;
    }

    internal static unsafe void* DeleteNurbSpline(GNurbSpline* h, uint flags)
    {
        DestroyNurbSpline(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeNurbSpline(h);
            else
                delete(h, 72ul);
        }
        return h;
    }

    internal static unsafe void* DeleteLine(GLine* h, uint flags)
    {
        DestroyLine(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeLine(h);
            else
                delete(h, 96ul);
        }
        return h;
    }

    internal static unsafe void* DeleteHermiteSpline(GHermiteSpline* h, uint flags)
    {
        DestroyHermiteSpline(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeHermiteSpline(h);
            else
                delete(h, 72ul);
        }
        return h;
    }

    internal static unsafe void* DeleteArc(GArc* h, uint flags)
    {
        DestroyArc(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeArc(h);
            else
                delete(h, 136ul);
        }
        return h;
    }

    internal static unsafe void* DeleteRenderingAsset(RenderingAsset* h, uint flags)
    {
        DestroyRenderingAsset(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeRenderingAsset(h);
            else
                delete(h, 112ul);
        }
        return h;
    }

    internal static unsafe void* DeleteVertexPair(VertexPair* h, uint flags)
    {
        DestroyVertexPair(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeVertexPair(h);
            else
                delete(h, 8ul);
        }
        return h;
    }

    internal static unsafe void* DeleteGeometry(Geometry* h, uint flags)
    {
        DestroyGeometry(h);
        if ((flags & 1) != 0)
        {
            if ((flags & 4) == 0)
                FreeGeometry(h);
            else
                delete(h, 88ul);
        }
        return h;
    }

    /// <summary>
    /// The tag parameter is never read; its type only sets this overload apart.
    /// SolidGeometryToNative has the same parameter list but calls ConvertSolidToNativeGeometry
    /// instead.
    /// </summary>
    internal static unsafe void SolidToNative(ref SolidProxy managedObj, Geometry** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertSolidToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Same numeric enum copy as BuildingTypeToNative; convParam and tag are ignored.
    /// </summary>
    internal static unsafe void BooleanOperationsTypeToNative(ref BooleanOperationsTypeProxy managedObj, BooleanOperationsType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Reads a solid from a GeometryHandle slot rather than a SolidBodyHandle. A zero slot still
    /// gives null.
    /// </summary>
    internal static unsafe void SolidFromGeometryNative(GeometryHandle* nativeObj, ref SolidProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateSolidProxyFromGeometry(nativeObj, ref managedObj);
    }

    internal static unsafe void PlaneToNative(ref PlaneProxy managedObj, Plane** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertPlaneToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void SolidGeometryToNative(ref SolidProxy managedObj, Geometry** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertSolidToNativeGeometry(managedObj, nativeObj, convParam);
    }

    internal static unsafe void SolidOptionsToNative(ref SolidOptionsProxy managedObj, SolidOptions** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertSolidOptionsToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void CurveToNative(ref CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertCurveToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void IntToNative(ref int managedObj, int* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_implicit tag)
    {
        *nativeObj = managedObj;
    }

    internal static unsafe void DoubleFromNative(double* nativeObj, ref double managedObj, _api_proxytype_tag_implicit tag)
    {
        managedObj = *nativeObj;
    }

    internal static unsafe void DoubleToNative(ref double managedObj, double* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_implicit tag)
    {
        *nativeObj = managedObj;
    }

    /// <summary>
    /// Writes through a bool pointer, unlike BoolFromNative, which reads the raw byte.
    /// </summary>
    internal static unsafe void BoolToNative(ref bool managedObj, bool* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_implicit tag)
    {
        *nativeObj = managedObj;
    }

    internal static unsafe void TransformFromTrfNative(Trf* nativeObj, ref TransformProxy managedObj, _api_proxytype_tag_refclass tag)
    {
        // Bare Trf pointer with no zero test, unlike TransformFromNative, which checks its handle
        // slot first.
        CreateTransformProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void TransformToNative(ref TransformProxy managedObj, Trf** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertTransformToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// The owner tag marks a handle-based read. As with the other owner readers, a zero slot gives
    /// null and CreateCurveProxy is skipped.
    /// </summary>
    internal static unsafe void CurveFromNative(CurveHandle* nativeObj, ref CurveProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateCurveProxy(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The XYZ proxy arrives by value rather than by ref, as UVToNative and ElementIdToNative also
    /// do, so the caller's variable cannot be replaced.
    /// </summary>
    internal static unsafe void XYZToNative(XYZProxy managedObj, XYZUtils.XYZ* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_xyz tag)
    {
        ConvertXYZToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void LineFromNative(LineHandle* nativeObj, ref LineProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateLineProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void ArcFromNative(ArcHandle* nativeObj, ref ArcProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateArcProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void HermiteSplineToNative(ref HermiteSplineProxy managedObj, GHermiteSpline** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertHermiteSplineToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void NurbSplineFromNative(NurbSplineHandle* nativeObj, ref NurbSplineProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateNurbSplineProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void HermiteSplineFromNative(HermiteSplineHandle* nativeObj, ref HermiteSplineProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateHermiteSplineProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void HermiteSplineTangentsToNative(ref HermiteSplineTangentsProxy managedObj, HermiteSplineTangents** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertHermiteSplineTangentsToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void DocumentToNative(ref DocumentProxy managedObj, ADocument** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertDocumentToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void DataStorageFromNative(DataStorage* nativeObj, ref DataStorageProxy managedObj, _api_proxytype_tag_refclass tag)
    {
        CreateDataStorageProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void FaceToNative(ref FaceProxy managedObj, GFace** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertFaceToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void UVToNative(UVProxy managedObj, UVUtils.UV* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_uv tag)
    {
        ConvertUVToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void FaceSecondDerivativesFromNative(FaceSecondDerivativesHandle* nativeObj, ref FaceSecondDerivativesProxy managedObj, _api_proxytype_tag_owner tag)
    {
        // A zero slot gives null. Otherwise ConvertNativeToFaceSecondDerivatives receives the
        // handle, which TakeFaceSecondDerivatives and ReleaseFaceSecondDerivatives also work on.
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            ConvertNativeToFaceSecondDerivatives(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The pointer-sized value is widened to 64 bits and written into the slot, so the slot must
    /// hold eight bytes.
    /// </summary>
    internal static unsafe void IntPtrToNative(ref nint managedObj, void** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_implicit tag)
    {
        *(long*)nativeObj = (long)managedObj;
    }

    internal static unsafe void AssetFromNative(AssetHandle* nativeObj, ref AssetProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateAssetProxy(nativeObj, ref managedObj);
    }

    internal static unsafe void ElementIdToNative(ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_elementid tag)
    {
        ConvertElementIdToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ElementIdFromNativeTagged(ElementId* nativeObj, ref ElementIdProxy managedObj, _api_proxytype_tag_elementid tag)
    {
        // Same wrap as ElementIdFromNative, but reached through the elementid tag type.
        managedObj = new ElementIdProxy(*nativeObj);
    }

    internal static unsafe void IntFromNativeImplicit(int* nativeObj, ref int managedObj, _api_proxytype_tag_implicit tag)
    {
        managedObj = *nativeObj;
    }

    internal static unsafe void SolidFromNativeOwned(SolidBodyHandle* nativeObj, ref SolidProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
            managedObj = null;
        else
            CreateSolidProxy(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Tagged twin of FrameToNative; CurveLoopToNativeTagged and AddInIdToNativeTagged below
    /// likewise repeat their untagged forms under the refclass tag.
    /// </summary>
    internal static unsafe void FrameToNativeTagged(ref FrameProxy managedObj, Frame** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertFrameToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void CurveLoopToNativeTagged(ref CurveLoopProxy managedObj, CurveLoop** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertCurveLoopToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void AddInIdToNativeTagged(ref AddInIdProxy managedObj, AddInId** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertAddInIdToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void StringFromNativeTagged(AString* nativeObj, ref string managedObj, _api_proxytype_tag_astring tag)
    {
        // Same null-terminated copy as StringFromNative, reached through the astring tag type.
        managedObj = new string(GetAStringChars(nativeObj));
    }
}
