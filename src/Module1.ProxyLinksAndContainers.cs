/*
 * Converts values between managed proxy objects and native pointers, and manages the 8-byte native
 * slots and handles those values travel through. Enum conversions reinterpret the 32-bit integer
 * in both directions, so proxy and native enums must share numbering. Owner-tagged conversions
 * from native read the handle's first 8 bytes and yield a null proxy when they are zero.
 * Proxy-link handles are filled by a Set method through ConstructProxyLink and read back through
 * GetProxyLinkTarget. They are torn down by ReleaseProxyLink, and the Delete variants also free
 * the 8-byte handle when bit 1 of the flags is set. Holder slots are read and cleared by Take
 * methods, and iterator helpers step a stored address by a fixed element size.
 */
using System;
using Autodesk.Revit.Proxy.DB;

internal unsafe partial class Module1
{
  /// <summary>
  /// Passes managedObj by value to the three-argument ConvertExportLayerKeyToNative. The tag
  /// argument is never read; it only gives this overload a signature distinct from the one it
  /// calls.
  /// </summary>
  internal static void ConvertExportLayerKeyToNative(ref ExportLayerKeyProxy managedObj, ExportLayerKey** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    ConvertExportLayerKeyToNative(managedObj, nativeObj, convParam);
  }
  /// <summary>
  /// Hands the same three arguments straight to ggr. The astring tag is not read.
  /// </summary>
  internal static void ConvertStringToNative(string managedObj, AString* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_astring tag)
  {
    ggr(managedObj, nativeObj, convParam);
  }
  /// <summary>
  /// Uses the same forwarding pattern as ConvertExportLayerKeyToNative, here for ForgeTypeId.
  /// </summary>
  internal static void ConvertForgeTypeIdToNative(ref ForgeTypeIdProxy managedObj, ForgeTypeId** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    ConvertForgeTypeIdToNative(managedObj, nativeObj, convParam);
  }
  /// <summary>
  /// Writes the proxy's integer value into the native enum's 32-bit storage with no lookup, so a
  /// proxy value of 3 arrives as native 3. The two enums must keep matching numeric values.
  /// </summary>
  internal static void ConvertGbXmlBuildingTypeToNative(ref Autodesk.Revit.Proxy.DB.Analysis.gbXMLBuildingTypeProxy managedObj, gbXMLBuildingType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag)
  {
    *(int*)nativeObj = (int)managedObj;
  }
  internal static void ConvertSectionShapeToNative(ref Autodesk.Revit.Proxy.DB.Structure.StructuralSections.StructuralSectionShapeProxy managedObj, StructuralSectionShape.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag)
  {
    *(int*)nativeObj = (int)managedObj;
  }
  /// <summary>
  /// Uses the same direct integer copy as the other enum conversions; no range check is made.
  /// </summary>
  internal static void ConvertFailureSeverityToNative(ref Autodesk.Revit.Proxy.DB.FailureSeverityProxy managedObj, FailureSeverity.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag)
  {
    *(int*)nativeObj = (int)managedObj;
  }
  internal static void ConvertBoolFromNative(bool* nativeObj, ref bool managedObj, _api_proxytype_tag_implicit tag)
  {
    // Only the first byte of the native bool is read, and any nonzero byte becomes true, so 0x01
    // and 0xFF both give true.
    managedObj = *(byte*)nativeObj != 0;
  }
  /// <summary>
  /// Returns its argument unchanged. The caller gets the same address back, and nothing is copied.
  /// </summary>
  internal static ElementId* ForwardElementIdPointer(ElementId* _Arg)
  {
    return _Arg;
  }
  internal static double* ForwardDoubleArg(double* _Arg)
  {
    return _Arg;
  }
  internal static Err* ForwardErrPointer(Err* _Arg)
  {
    return _Arg;
  }
  internal static void ConvertView3DToNative(ref View3DProxy managedObj, DBView3d** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    ConvertView3DToNative(managedObj, nativeObj, convParam);
  }
  internal static void ConvertFindReferenceTargetToNative(ref Autodesk.Revit.Proxy.DB.FindReferenceTargetProxy managedObj, FindReferenceTarget.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag)
  {
    *(int*)nativeObj = (int)managedObj;
  }
  internal static void ConvertElementFilterToNative(ref ElementFilterProxy managedObj, ElementFilter** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    ConvertElementFilterToNative(managedObj, nativeObj, convParam);
  }
  /// <summary>
  /// Casts the native 32-bit value to the proxy enum without a range check. A native value with no
  /// named proxy member comes through as that bare number.
  /// </summary>
  internal static void ConvertFindReferenceTargetFromNative(FindReferenceTarget.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.FindReferenceTargetProxy managedObj, _api_proxytype_tag_enum tag)
  {
    managedObj = (Autodesk.Revit.Proxy.DB.FindReferenceTargetProxy)(*(int*)nativeObj);
  }
  /// <summary>
  /// The handle's first 8 bytes hold the owned pointer. A zero there gives a null proxy instead of
  /// a call into ConvertNativeToReferenceWithContext. The refclass-tagged
  /// ConvertReferenceWithContextToManaged makes the same call with no zero test.
  /// </summary>
  internal static void ConvertReferenceWithContextFromNative(ReferenceWithContextHandle* nativeObj, ref ReferenceWithContextProxy managedObj, _api_proxytype_tag_owner tag)
  {
    if (*(long*)nativeObj == 0L)
    {
      managedObj = null;
    }
    else
    {
      ConvertNativeToReferenceWithContext(nativeObj, ref managedObj);
    }
  }
  /// <summary>
  /// Uses the same zero test as the ReferenceWithContext conversion: an empty handle yields null,
  /// and only a filled one reaches CreateElementFilterProxy.
  /// </summary>
  internal static void ConvertElementFilterFromNative(ElementFilterHandle* nativeObj, ref ElementFilterProxy managedObj, _api_proxytype_tag_owner tag)
  {
    if (*(long*)nativeObj == 0L)
    {
      managedObj = null;
    }
    else
    {
      CreateElementFilterProxy(nativeObj, ref managedObj);
    }
  }
  internal static void ConvertReferenceFromNative(ReferenceHandle* nativeObj, ref ReferenceProxy managedObj, _api_proxytype_tag_owner tag)
  {
    if (*(long*)nativeObj == 0L)
    {
      managedObj = null;
    }
    else
    {
      CreateReferenceProxy(nativeObj, ref managedObj);
    }
  }
  /// <summary>
  /// An empty TransformHandle gives a null proxy. Otherwise CreateTransformProxy builds one from
  /// the handle.
  /// </summary>
  internal static void ConvertTransformFromNative(TransformHandle* nativeObj, ref TransformProxy managedObj, _api_proxytype_tag_owner tag)
  {
    if (*(long*)nativeObj == 0L)
    {
      managedObj = null;
    }
    else
    {
      CreateTransformProxy(nativeObj, ref managedObj);
    }
  }
  /// <summary>
  /// Calls CreateTemporaryGraphicsManagerProxy directly, without testing the pointer first.
  /// </summary>
  internal static void ConvertTemporaryGraphicsManagerToManaged(TemporaryGraphicsManager* nativeObj, ref TemporaryGraphicsManagerProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateTemporaryGraphicsManagerProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertInCanvasControlDataToNative(ref InCanvasControlDataProxy managedObj, InCanvasControlData** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    ConvertInCanvasControlDataToNative(managedObj, nativeObj, convParam);
  }
  internal static void ConvertGeometryElementToManaged(GRep* nativeObj, ref GeometryElementProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateGeometryElementProxy(nativeObj, ref managedObj);
  }
  /// <summary>
  /// Matches a release-callback signature but ignores both size and buffer, so nothing is freed
  /// through it.
  /// </summary>
  internal static void NoOpBufferRelease(ulong size, void* buffer)
  {
  }
  /// <summary>
  /// Treats the handle as a ProxyLink and casts the target returned by GetProxyLinkTarget back to
  /// the concrete type. SetTransientGRepKeeper is the method that fills the link.
  /// </summary>
  internal static TransientGRepKeeper* GetTransientGRepKeeper(TransientGRepKeeperHandle* h)
  {
    return (TransientGRepKeeper*)GetProxyLinkTarget((ProxyLink*)h);
  }
  /// <summary>
  /// A null ptr stores a null target. A non-null ptr goes through ToReferenceableClass first, so
  /// the link stores its result and not the raw pointer.
  /// </summary>
  internal static TransientGRepKeeperHandle* SetTransientGRepKeeper(TransientGRepKeeperHandle* h, TransientGRepKeeper* ptr)
  {
    ReferenceableClass* target;
    if (ptr != null)
    {
      target = ToReferenceableClass((ReferenceableClass*)ptr);
    }
    else
    {
      target = null;
    }

    // ConstructProxyLink runs on every call, including a null target, and h is returned unchanged.
    ConstructProxyLink((ProxyLink*)h, target);
    return h;
  }
  /// <summary>
  /// Reads the link target the same way GetTransientGRepKeeper does; SetTransformUtils is its
  /// writer.
  /// </summary>
  internal static TransformAPIUtils* GetTransformUtils(TransformUtilsHandle* h)
  {
    return (TransformAPIUtils*)GetProxyLinkTarget((ProxyLink*)h);
  }
  internal static TransformUtilsHandle* SetTransformUtils(TransformUtilsHandle* h, TransformAPIUtils* ptr)
  {
    ReferenceableClass* target;
    if (ptr != null)
    {
      target = ToReferenceableClass((ReferenceableClass*)ptr);
    }
    else
    {
      target = null;
    }

    ConstructProxyLink((ProxyLink*)h, target);
    return h;
  }
  /// <summary>
  /// Returns gzd's result for the handle without further checks.
  /// </summary>
  internal static bool ReadBoolHandle(ProxyLinkWrapper* h)
  {
    return gzd(h);
  }
  /// <summary>
  /// Reads the pointer in the holder's first 8 bytes, zeroes the slot and returns the pointer. The
  /// caller then holds it, and a second call on the same holder returns null.
  /// </summary>
  internal static SpecialParameterValue* TakeSpecialParameterValue(SpecialParameterValueHolder* h)
  {
    long value = *(long*)h;
    *(long*)h = 0L;
    return (SpecialParameterValue*)value;
  }
  /// <summary>
  /// Overwrites the slot without releasing any pointer already stored there. Pair it with
  /// TakeSpecialParameterValue to move the value back out.
  /// </summary>
  internal static SpecialParameterValueHolder* StoreSpecialParameterValue(SpecialParameterValueHolder* h, SpecialParameterValue* p)
  {
    *(SpecialParameterValue**)h = p;
    return h;
  }
  /// <summary>
  /// Follows the same take-and-clear rule as TakeSpecialParameterValue, for DoubleParameterValue
  /// holders.
  /// </summary>
  internal static DoubleParameterValue* TakeDoubleParameterValue(DoubleParameterValueHolder* h)
  {
    long value = *(long*)h;
    *(long*)h = 0L;
    return (DoubleParameterValue*)value;
  }
  /// <summary>
  /// Overwrites the slot without freeing its old content.
  /// </summary>
  internal static DoubleParameterValueHolder* StoreDoubleParameterValue(DoubleParameterValueHolder* h, DoubleParameterValue* p)
  {
    *(DoubleParameterValue**)h = p;
    return h;
  }
  internal static void NoOpReleaseAyx(CoordinateSystems.ayx* h)
  {
  }
  /// <summary>
  /// Copies count elements of 48 bytes each with memmove, so overlapping ranges are handled; count
  /// 3 moves 144 bytes. The bool tag is not read.
  /// </summary>
  internal static void CopyMemory48(void* toObj, void* fromObj, ulong count, bool tag)
  {
    memmove(toObj, fromObj, count * 48ul);
  }
  /// <summary>
  /// Uses an element size of 8 bytes, so count 5 moves 40 bytes, with the same overlap handling as
  /// CopyMemory48.
  /// </summary>
  internal static void CopyPointerElements(void* toObj, void* fromObj, ulong count, bool tag)
  {
    memmove(toObj, fromObj, count * 8ul);
  }
  /// <summary>
  /// Uses the same proxy-link read as the other Get methods, here for LabelUtils.
  /// </summary>
  internal static LabelUtils* GetLabelUtils(LabelUtilsHandle* h)
  {
    return (LabelUtils*)GetProxyLinkTarget((ProxyLink*)h);
  }
  internal static LabelUtilsHandle* SetLabelUtils(LabelUtilsHandle* h, LabelUtils* ptr)
  {
    ReferenceableClass* target;
    if (ptr != null)
    {
      target = ToReferenceableClass((ReferenceableClass*)ptr);
    }
    else
    {
      target = null;
    }

    ConstructProxyLink((ProxyLink*)h, target);
    return h;
  }
  /// <summary>
  /// Reads the InCanvasControlData target of the link; SetInCanvasControlData writes it.
  /// </summary>
  internal static InCanvasControlData* GetInCanvasControlData(InCanvasControlDataHandle* h)
  {
    return (InCanvasControlData*)GetProxyLinkTarget((ProxyLink*)h);
  }
  internal static InCanvasControlDataHandle* SetInCanvasControlData(InCanvasControlDataHandle* h, InCanvasControlData* ptr)
  {
    ReferenceableClass* target;
    if (ptr != null)
    {
      target = ToReferenceableClass((ReferenceableClass*)ptr);
    }
    else
    {
      target = null;
    }

    ConstructProxyLink((ProxyLink*)h, target);
    return h;
  }
  internal static void NoOpDeallocate(ulong count, void* buffer)
  {
  }
  /// <summary>
  /// The holder's first 8 bytes hold a base address, and slot n lies at base + n * 8. For example,
  /// base 0x1000 with n = 3 gives 0x1018. The caller must keep n inside the stored array.
  /// </summary>
  internal static CurveLoopHandle* ComputeCurveLoopSlot(CurveLoopHolderHandle* h, int n)
  {
    return (CurveLoopHandle*)(n * 8L + *(long*)h);
  }
  /// <summary>
  /// Reads the stored pointer but leaves the slot filled, unlike the Take methods.
  /// </summary>
  internal static ReferenceWithContext* GetReferenceWithContext(ReferenceWithContextHandle* h)
  {
    return *(ReferenceWithContext**)h;
  }
  internal static FaceSecondDerivatives* GetFaceSecondDerivatives(FaceSecondDerivativesHandle* h)
  {
    return *(FaceSecondDerivatives**)h;
  }
  /// <summary>
  /// Allocates a normal GCHandle for the Type and stores its IntPtr in the slot, which keeps the
  /// Type reachable until GCHandle.Free is called. This method never frees, and it overwrites any
  /// handle already in the slot.
  /// </summary>
  internal static GCHandleRef* SetSystemTypeHandle(GCHandleRef* h, System.Type t)
  {
    nint handle = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);
    *(nint*)h = handle;
    return h;
  }
  /// <summary>
  /// Uses take-and-clear semantics: the FailureMessage pointer moves out to the caller and the slot
  /// becomes zero.
  /// </summary>
  internal static FailureMessage* TakeFailureMessage(FailureMessageHandle* h)
  {
    long value = *(long*)h;
    *(long*)h = 0L;
    return (FailureMessage*)value;
  }
  /// <summary>
  /// Reads the buffer pointer stored at the start of the container without changing it.
  /// </summary>
  internal static std.bau* GetContainerBuffer(CoordinateSystems.avv* h)
  {
    return *(std.bau**)h;
  }
  /// <summary>
  /// Returns true when the first 8 bytes are nonzero, which is the same test ReleaseContainerBuffer
  /// makes before freeing.
  /// </summary>
  internal static bool HasContainerBuffer(CoordinateSystems.avv* h)
  {
    return *(long*)h != 0L;
  }
  /// <summary>
  /// Zeroes the slot without freeing what it pointed to; ReleaseContainerBuffer is the path that
  /// frees.
  /// </summary>
  internal static CoordinateSystems.avv* ClearContainerBuffer(CoordinateSystems.avv* h)
  {
    *(long*)h = 0L;
    return h;
  }
  /// <summary>
  /// Returns the Trf pointer held in the handle's first 8 bytes.
  /// </summary>
  internal static Trf* GetTransformPointer(TransformHandle* h)
  {
    return *(Trf**)h;
  }
  internal static CurveAPIUtils* GetCurveAPIUtils(CurveAPIUtilsHandle* h)
  {
    return (CurveAPIUtils*)GetProxyLinkTarget((ProxyLink*)h);
  }
  internal static CurveAPIUtilsHandle* SetCurveAPIUtils(CurveAPIUtilsHandle* h, CurveAPIUtils* ptr)
  {
    ReferenceableClass* target;
    if (ptr != null)
    {
      target = ToReferenceableClass((ReferenceableClass*)ptr);
    }
    else
    {
      target = null;
    }

    ConstructProxyLink((ProxyLink*)h, target);
    return h;
  }
  /// <summary>
  /// Copies count times 8 bytes with memmove, the same as CopyPointerElements.
  /// </summary>
  internal static void CopyPointerRange(void* toObj, void* fromObj, ulong count, bool tag)
  {
    memmove(toObj, fromObj, count * 8ul);
  }
  /// <summary>
  /// Clears the slot only; ReleaseBbhStorage is the method that frees the storage first.
  /// </summary>
  internal static CoordinateSystems.bbh* ClearBbhHandle(CoordinateSystems.bbh* h)
  {
    *(long*)h = 0L;
    return h;
  }
  /// <summary>
  /// Uses the same link read as the other utility handles, for BooleanOperationsUtils.
  /// </summary>
  internal static BooleanOperationsUtils* GetBooleanOperationsUtils(BooleanOpsHandle* h)
  {
    return (BooleanOperationsUtils*)GetProxyLinkTarget((ProxyLink*)h);
  }
  internal static BooleanOpsHandle* SetBooleanOperationsUtils(BooleanOpsHandle* h, BooleanOperationsUtils* ptr)
  {
    ReferenceableClass* target;
    if (ptr != null)
    {
      target = ToReferenceableClass((ReferenceableClass*)ptr);
    }
    else
    {
      target = null;
    }

    ConstructProxyLink((ProxyLink*)h, target);
    return h;
  }
  internal static void ReleaseBbnPlaceholder(std.bbn* h)
  {
  }
  internal static void ReleaseBbpPlaceholder(std.bbp* h)
  {
  }
  [System.Runtime.CompilerServices.SpecialName]
  internal static std.wx* AssignWxFrom(std.wx* h, std.wx* other)
  {
    return h;
  }
  [System.Runtime.CompilerServices.SpecialName]
  internal static std.wy* AssignWyFrom(std.wy* h, std.wy* other)
  {
    return h;
  }
  [System.Runtime.CompilerServices.SpecialName]
  internal static std.wz* AssignWzFrom(std.wz* h, std.wz* other)
  {
    return h;
  }
  /// <summary>
  /// ReleaseProxyLink always detaches the link. Bit 1 of flags also frees the 8-byte handle, and
  /// the same pointer is returned whether or not it was freed.
  /// </summary>
  internal static void* DeleteTransientGRepKeeperHandle(TransientGRepKeeperHandle* h, uint flags)
  {
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  /// <summary>
  /// Uses the same two-step teardown as DeleteTransientGRepKeeperHandle: the link is always
  /// released, and the 8-byte handle is freed only under bit 1.
  /// </summary>
  internal static void* DeleteTransformUtilsHandle(TransformUtilsHandle* h, uint flags)
  {
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  /// <summary>
  /// The NativeGraphicsPointer is also treated as a ProxyLink, so it follows the same
  /// release-then-optional-free steps.
  /// </summary>
  internal static void* DeleteProxyHandle(NativeGraphicsPointer* h, uint flags)
  {
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  /// <summary>
  /// Always runs hvb on the holder. The 48-byte holder itself is freed only when bit 1 is set, so
  /// flags 0 runs hvb alone and flags 1 also deletes it.
  /// </summary>
  internal static void* DeleteGRepHolder(GRepHolder* h, uint flags)
  {
    hvb(h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 48ul);
    }
    return h;
  }
  internal static void* DeleteMacroData(MacroData* h, uint flags)
  {
    // Runs hyc on the data viewed as ATL.dl before the optional free of its 8 bytes.
    hyc((ATL.dl*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  /// <summary>
  /// Has the same effect as DeleteMacroData with flags 0: hyc runs and no memory is freed.
  /// </summary>
  internal static void ReleaseMacroData(MacroData* h)
  {
    hyc((ATL.dl*)h);
  }
  [System.Runtime.CompilerServices.SpecialName]
  internal static MacroData* AssignMacroData(MacroData* h, MacroData* other)
  {
    // Delegates to htb with both operands viewed as ATL.dl, then returns the left-hand object.
    htb((ATL.dl*)h, (ATL.dl*)other);
    return h;
  }
  internal static void* DeleteLabelUtilsHandle(LabelUtilsHandle* h, uint flags)
  {
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  internal static void* DeleteInCanvasHandle(InCanvasControlDataHandle* h, uint flags)
  {
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  internal static void* DeleteCurveLoopHolder(CurveLoopHandle* h, uint flags)
  {
    // The CurveLoop pointer is read from the slot first, because the holder may be freed at the
    // end.
    CurveLoop* curveLoop = *(CurveLoop**)h;
    // hvj then hud run only for a non-null loop. The slot is zeroed in every case, and the 8-byte
    // holder is freed only when bit 1 is set.
    if (curveLoop != null)
    {
      hvj(curveLoop);
      hud(curveLoop);
    }

    *(long*)h = 0L;
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  /// <summary>
  /// The referenced 24-byte object is torn down by DestroyReferenceWithContext and deleted only if
  /// present. The slot is then zeroed, so no stale pointer remains in a holder that is kept.
  /// </summary>
  internal static void* DeleteReferenceWithContextHandle(ReferenceWithContextHandle* h, uint flags)
  {
    ReferenceWithContext* reference = *(ReferenceWithContext**)h;
    if (reference != null)
    {
      DestroyReferenceWithContext(reference);
      delete(reference, 24ul);
    }

    *(long*)h = 0L;
    // The holder is freed only after its slot was cleared, and only when bit 1 is set.
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  internal static void* DeleteCurveAPIHandle(CurveAPIUtilsHandle* h, uint flags)
  {
    // Releases the CurveAPIUtils link, then frees the handle under bit 1.
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  internal static void* DeleteBooleanOpsHandle(BooleanOpsHandle* h, uint flags)
  {
    ReleaseProxyLink((ProxyLink*)h);
    if ((flags & 1u) != 0u)
    {
      delete(h, 8ul);
    }
    return h;
  }
  /// <summary>
  /// Releases the link but leaves the 8-byte handle allocated, giving the same result as the Delete
  /// variant with flags 0.
  /// </summary>
  internal static void ReleaseTransientGRepKeeperHandle(TransientGRepKeeperHandle* h)
  {
    ReleaseProxyLink((ProxyLink*)h);
  }
  internal static void ReleaseTransformUtilsHandle(TransformUtilsHandle* h)
  {
    ReleaseProxyLink((ProxyLink*)h);
  }
  internal static void ReleaseProxyHandle(NativeGraphicsPointer* h)
  {
    // Detaches the NativeGraphicsPointer's link without freeing the pointer's own storage.
    ReleaseProxyLink((ProxyLink*)h);
  }
  internal static void ReleaseLabelUtilsHandle(LabelUtilsHandle* h)
  {
    ReleaseProxyLink((ProxyLink*)h);
  }
  internal static void ReleaseInCanvasHandle(InCanvasControlDataHandle* h)
  {
    ReleaseProxyLink((ProxyLink*)h);
  }
  internal static void ReleaseCurveAPIHandle(CurveAPIUtilsHandle* h)
  {
    ReleaseProxyLink((ProxyLink*)h);
  }
  internal static void ReleaseBooleanOpsHandle(BooleanOpsHandle* h)
  {
    ReleaseProxyLink((ProxyLink*)h);
  }
  /// <summary>
  /// Builds the Solid proxy through CreateSolidProxyFromGeometry, with no zero test on the handle.
  /// </summary>
  internal static void ConvertSolidToManaged(GeometryHandle* nativeObj, ref SolidProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateSolidProxyFromGeometry(nativeObj, ref managedObj);
  }
  internal static void ConvertCurveToManaged(CurveHandle* nativeObj, ref CurveProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    // Like the other refclass-tagged conversions, this one forwards to its Create method without
    // checking for an empty handle.
    CreateCurveProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertLineToManaged(LineHandle* nativeObj, ref LineProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateLineProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertArcToManaged(ArcHandle* nativeObj, ref ArcProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateArcProxy(nativeObj, ref managedObj);
  }
  internal static double* ForwardDoublePointer(double* t)
  {
    return t;
  }
  internal static XYZUtils.XYZ* ForwardXyzPointer(XYZUtils.XYZ* t)
  {
    return t;
  }
  internal static void ConvertNurbSplineToManaged(NurbSplineHandle* nativeObj, ref NurbSplineProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateNurbSplineProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertHermiteSplineToManaged(HermiteSplineHandle* nativeObj, ref HermiteSplineProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateHermiteSplineProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertFaceSecondDerivativesToManaged(FaceSecondDerivativesHandle* nativeObj, ref FaceSecondDerivativesProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    // Forwards to ConvertNativeToFaceSecondDerivatives. GetFaceSecondDerivatives reads the same
    // handle's pointer directly.
    ConvertNativeToFaceSecondDerivatives(nativeObj, ref managedObj);
  }
  internal static void ConvertAssetToManaged(AssetHandle* nativeObj, ref Autodesk.Revit.Proxy.DB.Visual.AssetProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateAssetProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertSolidBodyToManaged(SolidBodyHandle* nativeObj, ref SolidProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateSolidProxy(nativeObj, ref managedObj);
  }
  internal static crs_impl.NativeVertexPairSet* ForwardVertexPairSetPointer(crs_impl.NativeVertexPairSet* t)
  {
    return t;
  }
  internal static void ConvertVertexPairToNative(ref VertexPairProxy managedObj, VertexPair** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    // Passes managedObj by value to the three-argument overload; the tag is not read.
    ConvertVertexPairToNative(managedObj, nativeObj, convParam);
  }
  internal static VertexPair* ForwardVertexPairPointer(VertexPair* t)
  {
    return t;
  }
  internal static void ConvertModifierTypeFromNative(ModifierType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.ModifierTypeProxy managedObj, _api_proxytype_tag_enum tag)
  {
    // Casts the native 32-bit integer to the proxy enum with no range check.
    managedObj = (Autodesk.Revit.Proxy.DB.ModifierTypeProxy)(*(int*)nativeObj);
  }
  internal static bool* ForwardBoolPointer(bool* _Arg)
  {
    return _Arg;
  }
  internal static ElementId* ForwardElementIdTarget(ElementId* t)
  {
    return t;
  }
  internal static void ConvertReferenceWithContextToManaged(ReferenceWithContextHandle* nativeObj, ref ReferenceWithContextProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    // Unlike ConvertReferenceWithContextFromNative, this makes no zero test on the handle before
    // converting.
    ConvertNativeToReferenceWithContext(nativeObj, ref managedObj);
  }
  internal static void ConvertElementFilterToManaged(ElementFilterHandle* nativeObj, ref ElementFilterProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateElementFilterProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertReferenceToManaged(ReferenceHandle* nativeObj, ref ReferenceProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateReferenceProxy(nativeObj, ref managedObj);
  }
  internal static void ConvertTransformToManaged(TransformHandle* nativeObj, ref TransformProxy managedObj, _api_proxytype_tag_refclass tag)
  {
    CreateTransformProxy(nativeObj, ref managedObj);
  }
  internal static void ReadIntFromNative(int* nativeObj, ref int managedObj, _api_proxytype_tag_implicit tag)
  {
    // Copies the int as is, with no conversion.
    managedObj = *nativeObj;
  }
  internal static void ConvertGeometryObjectToNative(ref GeometryObjectProxy managedObj, GNode** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
  {
    // Forwards to the by-value overload with the GNode slot and conversion parameter.
    ConvertGeometryObjectToNative(managedObj, nativeObj, convParam);
  }
  internal static GNode* ForwardGNodePointer(GNode* t)
  {
    return t;
  }
  internal static void SwapDoublePointers(double** _Left, double** _Right)
  {
    // Swaps the two stored pointer values. The slots keep their own addresses.
    double* previous = *_Left;
    *_Left = *_Right;
    *_Right = previous;
  }
  internal static bool IsNotEqualBcqIterator(CoordinateSystems.bcq* h, CoordinateSystems.bcr* other)
  {
    // Returns the negation of hbw for the two iterators.
    return !hbw(h, other);
  }
  internal static bool IsNotEqualBcsIterator(CoordinateSystems.bcs* h, CoordinateSystems.AvuNative* other)
  {
    // Returns the negation of hby.
    return !hby(h, other);
  }
  internal static std.bcv* GetBcvPointer(CoordinateSystems.bcj* h)
  {
    // Reads the bcv pointer held at the start of the bcj without changing it.
    return *(std.bcv**)h;
  }
  internal static void ReleaseBcwPlaceholder(CoordinateSystems.bcw* h)
  {
  }
  internal static void ReleaseBcrPlaceholder(CoordinateSystems.bcr* h)
  {
  }
  internal static void ReleaseBbsPlaceholder(CoordinateSystems.bbs* h)
  {
  }
  internal static void ReleaseAyhStorage(CoordinateSystems.ayh* h)
  {
    // Reads the storage address once. A zero slot is left untouched, so a second call finds zero
    // and does nothing.
    ulong storage = (ulong)(*(long*)h);
    if (storage != 0ul)
    {
      // hie runs on the storage before iay is given the same address. The slot is then zeroed so
      // nothing refers to the freed block.
      hie((std.bfr*)storage);
      iay((void*)(*(long*)h));
      *(long*)h = 0L;
    }
  }
  internal static bool IsEqualBboIterator(std70.bbo* h, std70.bbo* _Right)
  {
    // Two iterators are equal exactly when their stored addresses match.
    return *(long*)h == *(long*)_Right;
  }
  internal static std70.bbo* AdvanceBboIterator(std70.bbo* h)
  {
    *(long*)h = *(long*)h + 4L;
    return h;
  }
  internal static ModifierType.Enum* GetBboValue(std70.bbo* h)
  {
    // Returns the current address as a pointer to the element; nothing is dereferenced here.
    return *(ModifierType.Enum**)h;
  }
  internal static std70.bbo* InitBboFromSource(BboSourceHandle* h, std70.bbo* n)
  {
    *(long*)n = (long)hvm(*(long*)h);
    return n;
  }
  internal static std70.bbo* CopyBboFromSource(BboSourceHandle* h, std70.bbo* n)
  {
    *(long*)n = *(long*)h;
    return n;
  }
  /// <summary>
  /// Returns the CurveLoopHandle pointer kept in the holder without clearing it.
  /// </summary>
  internal static CurveLoopHandle* GetCurveLoopHolder(CurveLoopHolderHandle* h)
  {
    return *(CurveLoopHandle**)h;
  }
  internal static void ReleaseCurveLoopHolder(CurveLoopHandle* h)
  {
    // Has the same effect as DeleteCurveLoopHolder with flags 0: the loop is torn down if present,
    // the slot is zeroed and the holder is kept.
    CurveLoop* curveLoop = *(CurveLoop**)h;
    if (curveLoop != null)
    {
      hvj(curveLoop);
      hud(curveLoop);
    }

    *(long*)h = 0L;
  }
  internal static bool IsEqualBbqIterator(std70.bbq* h, std70.bbq* _Right)
  {
    return *(long*)h == *(long*)_Right;
  }
  internal static std70.bbq* AdvanceBbqIterator(std70.bbq* h)
  {
    *(long*)h = *(long*)h + 8L;
    return h;
  }
  internal static ReferenceWithContextHandle* GetBbqValue(std70.bbq* h)
  {
    return *(ReferenceWithContextHandle**)h;
  }
  internal static std70.bbq* InitBbqFromSource(BbqSourceHandle* h, std70.bbq* n)
  {
    *(long*)n = (long)hvm(*(long*)h);
    return n;
  }
  internal static std70.bbq* CopyBbqFromSource(BbqSourceHandle* h, std70.bbq* n)
  {
    *(long*)n = *(long*)h;
    return n;
  }
  internal static void ReleaseBdnPlaceholder(CoordinateSystems.bdn* h)
  {
  }
  /// <summary>
  /// Zeroes the slot without releasing anything it referred to.
  /// </summary>
  internal static CoordinateSystems.bdn* ClearBdnHandle(CoordinateSystems.bdn* h)
  {
    *(long*)h = 0L;
    return h;
  }
  internal static void ReleaseBbrPlaceholder(CoordinateSystems.bbr* h)
  {
  }
  internal static std.bcm* CastBatToBcm(std.bat* h)
  {
    // Reinterprets the same address, so no data moves.
    return (std.bcm*)h;
  }
  internal static std.bcn* CastBatToBcn(std.bat* h)
  {
    return (std.bcn*)h;
  }
  /// <summary>
  /// Returns the address of the slot itself, which is the same value GetContainerBufferSlot
  /// returns.
  /// </summary>
  internal static std.bau** GetContainerBufferAddress(CoordinateSystems.avv* h)
  {
    return (std.bau**)h;
  }
  internal static std.bau** GetContainerBufferSlot(CoordinateSystems.avv* h)
  {
    return (std.bau**)h;
  }
  internal static void ReleaseContainerBuffer(CoordinateSystems.avv* h)
  {
    // Reads the buffer address once, then tests it for zero.
    ulong buffer = (ulong)(*(long*)h);
    if (buffer != 0ul)
    {
      // hij runs on the buffer, then iay is given the address still held in the slot, and the slot
      // is cleared last.
      hij((std.bat*)buffer);
      iay((void*)(*(long*)h));
      *(long*)h = 0L;
    }
  }
  internal static void ReleaseBdwPlaceholder(CoordinateSystems.bdw* h)
  {
  }
  /// <summary>
  /// Clears the slot with no release call.
  /// </summary>
  internal static CoordinateSystems.bdw* ClearBdwHandle(CoordinateSystems.bdw* h)
  {
    *(long*)h = 0L;
    return h;
  }
  internal static void ReleaseBdxPlaceholder(CoordinateSystems.bdx* h)
  {
  }
  internal static void ReleaseBbhStorage(CoordinateSystems.bbh* h)
  {
    // Uses the same three steps as ReleaseContainerBuffer, with hio in place of hij.
    ulong storage = (ulong)(*(long*)h);
    if (storage != 0ul)
    {
      hio((std.bfj*)storage);
      iay((void*)(*(long*)h));
      *(long*)h = 0L;
    }
  }
  /// <summary>
  /// Zeroes the handle without freeing; ReleaseAlyHandle is the path that calls hfi.
  /// </summary>
  internal static std.aly* ClearAlyHandle(std.aly* h)
  {
    *(long*)h = 0L;
    return h;
  }
  internal static void* DeleteCurveLoop(CurveLoop* h, uint flags)
  {
    // hvj always runs first. Bit 1 decides whether anything more happens, and bit 4 picks between
    // hud and a plain 40-byte delete. So flags 1 calls hud, flags 5 deletes, and flags 0 or 4 run
    // only hvj.
    hvj(h);
    if ((flags & 1u) != 0u)
    {
      if ((flags & 4u) == 0u)
      {
        hud(h);
      }
      else
      {
        delete(h, 40ul);
      }
    }
    return h;
  }
  internal static std.alz* ClearAlzHandle(std.alz* h)
  {
    *(long*)h = 0L;
    return h;
  }
  /// <summary>
  /// Hands _Ptr to hib. The allocator argument is not read.
  /// </summary>
  internal static void DeallocateBcvBuffer(CoordinateSystems.bek* _Al, std.bcv* _Ptr)
  {
    hib(_Ptr);
  }
  /// <summary>
  /// Writes the new value into *_Val and returns the old one, while *_New_val keeps its content.
  /// For example, old A and new B leave *_Val at B and return A.
  /// </summary>
  internal static std.bco* ExchangeBcoValues(std.bco** _Val, std.bco** _New_val)
  {
    std.bco* previous = *_Val;
    *_Val = *_New_val;
    return previous;
  }
  internal static double** ForwardDoubleHandle(double** _Arg)
  {
    return _Arg;
  }
  internal static void DeallocateBerBuffer(CoordinateSystems.beq* _Al, std.ber* _Ptr)
  {
    // Runs hie on the pointer viewed as bfr; the allocator is ignored.
    hie((std.bfr*)_Ptr);
  }
  internal static std.bcm* ForwardBcmValue(std.bcm* _Val)
  {
    return _Val;
  }
  internal static void DeallocateBauBuffer(CoordinateSystems.bff* _Al, std.bau* _Ptr)
  {
    // Runs hij on the pointer viewed as bat.
    hij((std.bat*)_Ptr);
  }
  internal static void DeallocateBfiBuffer(CoordinateSystems.bfh* _Al, std.bfi* _Ptr)
  {
    // Runs hio on the pointer viewed as bfj.
    hio((std.bfj*)_Ptr);
  }
  internal static void DeallocateBfiRange(CoordinateSystems.bfh* _Al, std.bfi* _Ptr, ulong _Count)
  {
    // Passes only the pointer to iay; _Count and the allocator are not read.
    iay(_Ptr);
  }
  internal static void DeallocateBauRange(CoordinateSystems.bff* _Al, std.bau* _Ptr, ulong _Count)
  {
    // Passes only the pointer to iay, ignoring the count.
    iay(_Ptr);
  }
  internal static void DeallocateBerRange(CoordinateSystems.beq* _Al, std.ber* _Ptr, ulong _Count)
  {
    // Frees through iay with the pointer alone.
    iay(_Ptr);
  }
  internal static void DeallocateBcvRange(CoordinateSystems.bek* _Al, std.bcv* _Ptr, ulong _Count)
  {
    // Frees through iay with the pointer alone, ignoring _Count.
    iay(_Ptr);
  }
  internal static std.bcv* AllocateBcvBuffer(CoordinateSystems.bek* _Al, ulong _Count)
  {
    // Passes _Count and 16 to iaz and casts the returned block to bcv; nothing checks the result.
    return (std.bcv*)iaz(_Count, 16ul);
  }
  internal static void ReleaseBfmPlaceholder(CoordinateSystems.bfm* h)
  {
  }
  internal static void ReleaseBcqPlaceholder(CoordinateSystems.bcq* h)
  {
  }
  internal static void ReleaseBcsPlaceholder(CoordinateSystems.bcs* h)
  {
  }
  internal static void ReleaseBfnPlaceholder(CoordinateSystems.bfn* h)
  {
  }
  internal static CoordinateSystems.bek* CastBcjToBek(CoordinateSystems.bcj* h)
  {
    // Reinterprets the bcj address as a bek with no copy.
    return (CoordinateSystems.bek*)h;
  }
  internal static std.bcv** GetBcjBcvPointer(CoordinateSystems.bcj* h)
  {
    // Returns the address of the bcj's first slot, which holds the bcv pointer.
    return (std.bcv**)h;
  }
  internal static bool HasBcjValue(CoordinateSystems.bcj* h)
  {
    // Tests the first 8 bytes for zero.
    return *(long*)h != 0L;
  }
  internal static void CopyPointerSpan(void* toObj, void* fromObj, ulong count, bool tag)
  {
    memmove(toObj, fromObj, count * 8ul);
  }
  internal static void CopyPointerSpanChecked(void* toObj, void* fromObj, ulong count)
  {
    // The byte count is computed once and passed to hph as both the destination size and the
    // source size. Unlike the memmove helpers, this one takes no tag.
    ulong size = count * 8ul;
    hph(toObj, size, fromObj, size);
  }
  internal static std.bfq* ClearBfqHandle(std.bfq* h)
  {
    *(long*)h = 0L;
    return h;
  }
  internal static std.aly* ReleaseAlyHandle(std.aly* h)
  {
    // Runs hfi on the slot viewed as bfq and returns the same handle.
    hfi((std.bfq*)h);
    return h;
  }
  internal static int* GetAlyCountSlot(std.aly* h)
  {
    // Points at the int at byte offset 28 of the object the slot refers to, so a stored 0x3000
    // gives 0x301C. The slot must be nonzero.
    return (int*)(*(long*)h + 28L);
  }
  internal static std.aly* CopyAlyFromBfr(std.bfr* h, std.aly* n)
  {
    *(long*)n = *(long*)h;
    return n;
  }
  internal static CoordinateSystems.beq* CastAyhToBeq(CoordinateSystems.ayh* h)
  {
    return (CoordinateSystems.beq*)h;
  }
  internal static std.ber** GetAyhBerPointer(CoordinateSystems.ayh* h)
  {
    // Returns the address of the ayh's first slot rather than its content.
    return (std.ber**)h;
  }
  internal static std.ber* GetAyhBerValue(CoordinateSystems.ayh* h)
  {
    // Reads the ber pointer without changing it, giving the same result as GetAyhBerSlot.
    return *(std.ber**)h;
  }
  internal static std.ber* GetAyhBerSlot(CoordinateSystems.ayh* h)
  {
    return *(std.ber**)h;
  }
  internal static bool HasAyhValue(CoordinateSystems.ayh* h)
  {
    // Returns true when the slot is nonzero, the same test ReleaseAyhStorage makes.
    return *(long*)h != 0L;
  }
  internal static std70.bbo* InitBboFromModifierType(std70.bbo* h, ModifierType.Enum* _Ptr)
  {
    *(ModifierType.Enum**)h = _Ptr;
    return h;
  }
  internal static void CopyPointerBlock(void* toObj, void* fromObj, ulong count, bool tag)
  {
    // Moves count times 8 bytes with memmove; the tag is unused.
    memmove(toObj, fromObj, count * 8ul);
  }
  internal static void CopyPointerChunk(void* toObj, void* fromObj, ulong count, bool tag)
  {
    memmove(toObj, fromObj, count * 8ul);
  }
  internal static CurveLoopHandle* InitCurveLoopHolder(CurveLoopHandle* h, CurveLoop* p)
  {
    *(CurveLoop**)h = p;
    return h;
  }
  internal static std70.bbq* InitBbqFromReference(std70.bbq* h, ReferenceWithContextHandle* _Ptr)
  {
    *(ReferenceWithContextHandle**)h = _Ptr;
    return h;
  }
  internal static std.bcn* CastBgbToBcn(std.bgb* h)
  {
    // Reinterprets the same address as bcn.
    return (std.bcn*)h;
  }
  internal static std.bgc* ClearBgcHandle(std.bgc* h)
  {
    *(long*)h = 0L;
    return h;
  }
  internal static std.alz* ReleaseAlzHandle(std.alz* h)
  {
    // Runs hfo on the slot viewed as bgc and returns h.
    hfo((std.bgc*)h);
    return h;
  }
  internal static ElementId* GetAlzElementSlot(std.alz* h)
  {
    // Points at the ElementId at byte offset 32 of the referenced object, so a stored 0x4000 gives
    // 0x4020.
    return (ElementId*)(*(long*)h + 32L);
  }
  internal static std.alz* CopyAlzFromBat(std.bat* h, std.alz* n)
  {
    *(long*)n = *(long*)h;
    return n;
  }
  internal static CoordinateSystems.bff* CastAvvToBff(CoordinateSystems.avv* h)
  {
    // Reinterprets the avv address as a bff with no copy.
    return (CoordinateSystems.bff*)h;
  }
}
