/*
 * Converts between managed proxy objects and native objects for interop calls, in both directions.
 * Each managed-to-native converter takes a proxy and writes the native pointer it wraps into a
 * caller-supplied slot. On null input, the ManagedProxyToNativeParameter decides the outcome:
 * write null, throw, or, with no parameter at all, leave the slot untouched. Native-to-managed
 * converters read the first eight bytes of a handle as a pointer, turn zero into a null proxy and
 * otherwise build a proxy, and some take the pointer over by zeroing the handle. Delete helpers
 * run a destructor and free memory only when flag bit 0 is set, while Clear and IsNull helpers
 * write or test that same eight-byte slot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Visual;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
/// <summary>
/// A null proxy has three outcomes: with a parameter whose Option is UseNull, *nativeObj becomes
/// null; with any other Option, ArgumentNullExceptionProxy is thrown; with no parameter, the method
/// returns and *nativeObj keeps whatever the caller put there, so callers passing null should
/// initialise the slot first. A non-null proxy hands over its const GHermiteSpline pointer.
/// </summary>
internal static unsafe void ConvertHermiteSplineToNative(HermiteSplineProxy managedObj, GHermiteSpline** nativeObj, ManagedProxyToNativeParameter convParam)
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
         // The exception carries the parameter's ArgName and its ToString text, so the error names
         // the argument that was null rather than this converter.
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGHermiteSplineProxyTypeConverter.h", 99, "APIGHermiteSplineProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      // No parameter means no null policy, so nothing is written; the caller's slot stays as it
      // was.
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsConstGHermiteSpline();
}
/// <summary>
/// Same null handling as the spline converter above, but it uses the non-const tangents getter, so
/// the native side receives a mutable pointer.
/// </summary>
internal static unsafe void ConvertHermiteSplineTangentsToNative(HermiteSplineTangentsProxy managedObj, HermiteSplineTangents** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\inc\\APIHermiteSplineTangentsProxyTypeConverter.h", 82, "APIHermiteSplineTangentsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsHermiteSplineTangents();
}
/// <summary>
/// Same null handling as the converters above; a non-null TransformProxy yields its Trf pointer.
/// </summary>
internal static unsafe void ConvertTransformToNative(TransformProxy managedObj, Trf** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\UtilityAPI\\inc\\APITrfProxyTypeConverter.h", 69, "APITrfProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsTrf();
}
/// <summary>
/// The destructor always runs, but memory is freed with a 16-byte sized delete only when bit 0 of
/// flags is set: flags 0 destroys in place, flags 1 destroys and frees. The returned pointer is the
/// same address either way, so after a freeing call it must not be dereferenced.
/// </summary>
internal static unsafe void* DeleteCurveAPIUtils(CurveAPIUtils* target, uint flags)
{
   DestructCurveAPIUtils(target);
   // Only bit 0 is tested, so flags 2 behaves like 0 and flags 3 like 1.
   if ((flags & 1u) != 0u)
   {
        delete(target, 16ul);
   }
   return target;
}
/// <summary>
/// Writes eight zero bytes at the start of the handle so that null checks elsewhere in the file see
/// it as empty; whatever it pointed to is not released here.
/// </summary>
internal static unsafe NativeHandleValue* ClearNativeHandleValue(NativeHandleValue* target)
{
   *(long*)target = 0;
   return target;
}
/// <summary>
/// Same eight-byte zeroing as ClearNativeHandleValue, applied to the XYZ array slot before it is
/// filled.
/// </summary>
internal static unsafe XYZArrayNative* ClearXYZArray(XYZArrayNative* target)
{
   *(long*)target = 0;
   return target;
}
/// <summary>
/// Stores the raw int into the first four bytes with no range check, so any int value, including
/// ones with no matching member, is accepted.
/// </summary>
internal static unsafe EoaType* SetEoaTypeValue(EoaType* target, int type)
{
   *(int*)target = type;
   return target;
}
/// <summary>
/// Same null handling as the other ToNative converters; a non-null DocumentProxy yields its
/// ADocument pointer.
/// </summary>
internal static unsafe void ConvertDocumentToNative(DocumentProxy managedObj, ADocument** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIADocumentProxyTypeConverter.h", 79, "APIADocumentProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsADocument();
}
/// <summary>
/// Factory that wraps a native DataStorage in a proxy. The owned flag is passed through unchanged;
/// the proxy does not read it, as the document keeps the element.
/// </summary>
internal static unsafe object DataStorageProxy_DataStorage_Creator(DataStorage* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
{
   return new DataStorageProxy(pNativeObj, owned);
}
/// <summary>
/// Treats the box as a GCHandle reference and frees that handle; the box should not be read again
/// after this.
/// </summary>
internal static unsafe void ReleaseUnmanagedBox(APIUnmanagedBoxes.UnmanagedBox* target)
{
   FreeGCHandle((GCHandleRef*)target);
}
internal static unsafe APIUnmanagedBoxes.UnmanagedBox* AssignUnmanagedBox(APIUnmanagedBoxes.UnmanagedBox* target, APIUnmanagedBoxes.UnmanagedBox* source)
{
   // Copies the GCHandle reference from source into target, then returns target so the call can
   // serve as an assignment.
   CopyGCHandle((GCHandleRef*)target, (GCHandleRef*)source);
   return target;
}
/// <summary>
/// Reads the handle's first eight bytes as a FaceSecondDerivatives pointer. Zero gives a null proxy
/// and leaves the handle alone; otherwise the handle is cleared and the pointer moves into the new
/// proxy. For example, a handle holding address A yields a proxy over A and a handle holding 0.
/// </summary>
internal static unsafe void ConvertNativeToFaceSecondDerivatives(FaceSecondDerivativesHandle* nativeObj, ref FaceSecondDerivativesProxy managedObj)
{
   FaceSecondDerivatives* derivatives = (FaceSecondDerivatives*)(*(long*)nativeObj);
   if (derivatives == null)
   {
      managedObj = null;
      return;
   }
   *(long*)nativeObj = 0L;
   // Because the handle was zeroed just before, the proxy is now the only holder of the pointer,
   // and a second call on the same handle would return null.
   managedObj = new FaceSecondDerivativesProxy(derivatives);
}
/// <summary>
/// Same null handling as the other ToNative converters; a non-null FaceProxy yields a const GFace
/// pointer.
/// </summary>
internal static unsafe void ConvertFaceToNative(FaceProxy managedObj, GFace** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGFaceProxyTypeConverter.h", 99, "APIGFaceProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsConstGFace();
}
[SpecialName]
internal static unsafe CurveLoopOpenFlagSettingAccessor* AssignCurveLoopOpenFlagSetting(CurveLoopOpenFlagSettingAccessor* target, CurveLoopOpenFlagSettingAccessor* source)
{
   return target;
}
/// <summary>
/// Same null handling as the other ToNative converters; a non-null CurveLoopProxy yields its
/// CurveLoop pointer.
/// </summary>
internal static unsafe void ConvertCurveLoopToNative(CurveLoopProxy managedObj, CurveLoop** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APICurveLoopProxyTypeConverter.h", 79, "APICurveLoopProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsCurveLoop();
}
/// <summary>
/// Dereferences nativeObj without a null check, so the pointer must be valid; the ElementId value
/// read at call time is what the new proxy receives.
/// </summary>
internal static unsafe void ConvertNativeToElementId(ElementId* nativeObj, ref ElementIdProxy managedObj)
{
   managedObj = new ElementIdProxy(*nativeObj);
}
/// <summary>
/// Same null handling as the other ToNative converters, for Frame.
/// </summary>
internal static unsafe void ConvertFrameToNative(FrameProxy managedObj, Frame** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIFrameProxyTypeConverter.h", 69, "APIFrameProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsFrame();
}
/// <summary>
/// Same null handling as the other ToNative converters, for VertexPair.
/// </summary>
internal static unsafe void ConvertVertexPairToNative(VertexPairProxy managedObj, VertexPair** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIVertexPairProxyTypeConverter.h", 69, "APIVertexPairProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsVertexPair();
}
/// <summary>
/// Zeroes the eight-byte slot at the start of the list, making it read as empty to the IsNull-style
/// checks.
/// </summary>
internal static unsafe CurveLoopListNative* ClearCurveLoopList(CurveLoopListNative* target)
{
   *(long*)target = 0;
   return target;
}
/// <summary>
/// Zeroes the owned handle's pointer slot; the object it referred to is not released here.
/// </summary>
internal static unsafe OwnedNativeHandle* ClearOwnedNativeHandle(OwnedNativeHandle* target)
{
   *(long*)target = 0;
   return target;
}
internal static unsafe CurveLoopHolderHandle* ClearCurveLoopHolderHandle(CurveLoopHolderHandle* target)
{
   *(long*)target = 0;
   return target;
}
internal static unsafe VertexPairSetListNative* ClearVertexPairSetList(VertexPairSetListNative* target)
{
   *(long*)target = 0;
   return target;
}
/// <summary>
/// Same null handling as the other ToNative converters, for AddInId.
/// </summary>
internal static unsafe void ConvertAddInIdToNative(AddInIdProxy managedObj, AddInId** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIAddInIdProxyTypeConverter.h", 69, "APIAddInIdProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsAddInId();
}
/// <summary>
/// GetAStringChars supplies a char pointer, and new string(char*) copies characters up to the first
/// null character, so the managed string does not depend on the native buffer afterwards.
/// </summary>
internal static unsafe void ConvertNativeToString(AString* nativeObj, ref string managedObj)
{
   managedObj = new string(GetAStringChars(nativeObj));
}
/// <summary>
/// Same null handling as the other ToNative converters, for ExportLayerKey.
/// </summary>
internal static unsafe void ConvertExportLayerKeyToNative(ExportLayerKeyProxy managedObj, ExportLayerKey** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\InterfaceAPI\\inc\\APIExportLayerKeyProxyTypeConverter.h", 69, "APIExportLayerKeyProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsExportLayerKey();
}
/// <summary>
/// Same destroy-then-maybe-free pattern as DeleteCurveAPIUtils, with a 48-byte sized delete when
/// bit 0 is set.
/// </summary>
internal static unsafe void* DeleteInCanvasControlData(InCanvasControlData* target, uint flags)
{
   DestructInCanvasControlData(target);
   if ((flags & 1u) != 0u)
   {
        delete(target, 48ul);
   }
   return target;
}
/// <summary>
/// Same null handling as the other ToNative converters, for InCanvasControlData.
/// </summary>
internal static unsafe void ConvertInCanvasControlDataToNative(InCanvasControlDataProxy managedObj, InCanvasControlData** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\inc\\APIInCanvasControlDataProxyTypeConverter.h", 75, "APIInCanvasControlDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsInCanvasControlData();
}
/// <summary>
/// Same null handling as the other ToNative converters, for ForgeTypeId.
/// </summary>
internal static unsafe void ConvertForgeTypeIdToNative(ForgeTypeIdProxy managedObj, ForgeTypeId** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIForgeTypeIdProxyTypeConverter.h", 69, "APIForgeTypeIdProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsForgeTypeId();
}
/// <summary>
/// Destroys, then frees 16 bytes only when bit 0 of flags is set.
/// </summary>
internal static unsafe void* DeleteLabelUtils(LabelUtils* target, uint flags)
{
   DestructLabelUtils(target);
   if ((flags & 1u) != 0u)
   {
        delete(target, 16ul);
   }
   return target;
}
/// <summary>
/// Copy assignment performed on the path's storage, returning target so the call works like an
/// assignment operator.
/// </summary>
internal static unsafe std.filesystem.path* AssignFilesystemPath(std.filesystem.path* target, std.filesystem.path* source)
{
   AssignPathStorage((std.PathStorage*)target, (std.PathStorage*)source);
   return target;
}
[SpecialName]
internal static unsafe std.filesystem.path* MoveAssignFilesystemPath(std.filesystem.path* target, std.filesystem.path* source)
{
   // Uses the move variant of the storage assignment instead of the copy used by
   // AssignFilesystemPath.
   MoveAssignPathStorage((std.PathStorage*)target, (std.PathStorage*)source);
   return target;
}
internal static unsafe NativeObjectHandle* ClearNativeObjectHandle(NativeObjectHandle* target)
{
   *(long*)target = 0;
   return target;
}
/// <summary>
/// Same null handling as the other ToNative converters, mapping a View3DProxy to its DBView3d
/// pointer.
/// </summary>
internal static unsafe void ConvertView3DToNative(View3DProxy managedObj, DBView3d** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIDBView3dProxyTypeConverter.h", 79, "APIDBView3dProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsDBView3d();
}
/// <summary>
/// Same null handling as the other ToNative converters, for ElementFilter.
/// </summary>
internal static unsafe void ConvertElementFilterToNative(ElementFilterProxy managedObj, ElementFilter** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIElementFilterProxyTypeConverter.h", 79, "APIElementFilterProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsElementFilter();
}
/// <summary>
/// Same take-over pattern as ConvertNativeToFaceSecondDerivatives: zero gives null, otherwise the
/// handle is cleared. This proxy is created with owned set to true.
/// </summary>
internal static unsafe void ConvertNativeToReferenceWithContext(ReferenceWithContextHandle* nativeObj, ref ReferenceWithContextProxy managedObj)
{
   ReferenceWithContext* reference = (ReferenceWithContext*)(*(long*)nativeObj);
   if (reference == null)
   {
      managedObj = null;
      return;
   }
   *(long*)nativeObj = 0L;
   managedObj = new ReferenceWithContextProxy(reference, true);
}
/// <summary>
/// Destroys, then frees 40 bytes when bit 0 of flags is set.
/// </summary>
internal static unsafe void* DeleteReferenceIntersector(ReferenceIntersector* target, uint flags)
{
   DestructReferenceIntersector(target);
   if ((flags & 1u) != 0u)
   {
        delete(target, 40ul);
   }
   return target;
}
/// <summary>
/// Destroys, then frees 24 bytes when bit 0 of flags is set.
/// </summary>
internal static unsafe void* DeleteReferenceWithContext(ReferenceWithContext* target, uint flags)
{
   DestructReferenceWithContext(target);
   if ((flags & 1u) != 0u)
   {
        delete(target, 24ul);
   }
   return target;
}
/// <summary>
/// Releases through the shared ProxyLink routine, so a wrapper and a guard are released the same
/// way.
/// </summary>
internal static unsafe void ReleaseProxyLinkWrapper(ProxyLinkWrapper* target)
{
   ReleaseProxyLink((ProxyLink*)target);
}
internal static unsafe void ReleaseProxyLinkGuard(ProxyLinkGuard* target)
{
   ReleaseProxyLink((ProxyLink*)target);
}
/// <summary>
/// A guard is assigned by treating both sides as wrappers, so guard assignment follows wrapper
/// assignment exactly.
/// </summary>
internal static unsafe ProxyLinkGuard* AssignProxyLinkGuard(ProxyLinkGuard* target, ProxyLinkGuard* source)
{
   AssignProxyLinkWrapper((ProxyLinkWrapper*)target, (ProxyLinkWrapper*)source);
   return target;
}
/// <summary>
/// Bit 0 decides whether memory is freed at all. Bit 4 then picks a sized delete of 72 bytes;
/// otherwise FreeMemory frees it, for example with flags 1 the FreeMemory path runs and with
/// flags 5 the sized delete runs.
/// </summary>
internal static unsafe void* DeleteTemporaryGraphicsManager(TemporaryGraphicsManager* target, uint flags)
{
   // As with the other delete helpers, destruction happens before the flag checks, whatever the
   // flags are.
   DestructTemporaryGraphicsManager(target);
   if ((flags & 1u) != 0u)
   {
      if ((flags & 4u) != 0u)
      {
            delete(target, 72ul);
      }
      else
      {
         FreeMemory(target);
      }
   }
   return target;
}
internal static unsafe object TemporaryGraphicsManagerProxy_TemporaryGraphicsManager_Creator(TemporaryGraphicsManager* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
{
   return new TemporaryGraphicsManagerProxy(pNativeObj, owned);
}
internal static unsafe void* DeleteTransformAPIUtils(TransformAPIUtils* target, uint flags)
{
   DestructTransformAPIUtils(target);
   if ((flags & 1u) != 0u)
   {
        delete(target, 16ul);
   }
   return target;
}
/// <summary>
/// Same null handling as the other ToNative converters; any GeometryObjectProxy yields a const
/// GNode pointer.
/// </summary>
internal static unsafe void ConvertGeometryObjectToNative(GeometryObjectProxy managedObj, GNode** nativeObj, ManagedProxyToNativeParameter convParam)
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
         throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 99, "APIGNodeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
      }
      return;
   }
   *nativeObj = managedObj.getNativeObjectAsConstGNode();
}
/// <summary>
/// Destroys, then frees 16 bytes when bit 0 of flags is set.
/// </summary>
internal static unsafe void* DeleteTransientGRepKeeper(TransientGRepKeeper* target, uint flags)
{
   DestructTransientGRepKeeper(target);
   if ((flags & 1u) != 0u)
   {
        delete(target, 16ul);
   }
   return target;
}
/// <summary>
/// Zeroes the list's eight-byte slot so it reads as empty.
/// </summary>
internal static unsafe GeometryObjectListNative* ClearGeometryObjectList(GeometryObjectListNative* target)
{
   *(long*)target = 0;
   return target;
}
/// <summary>
/// True exactly when the handle's first eight bytes are zero; the second argument is not read. The
/// bool is marshalled as one byte.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullGeometryHandle(GeometryHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
internal static unsafe void ConvertSolidToNativeGeometry(ref SolidProxy managedObj, Geometry** nativeObj, ManagedProxyToNativeParameter convParam)
{
   // Passes the proxy by value to the non-ref overload; the ref argument is read but never
   // reassigned.
   ConvertSolidToNativeGeometry(managedObj, nativeObj, convParam);
}
/// <summary>
/// The cast keeps the underlying number, so a proxy value maps to the native member with the same
/// number; convParam is not used.
/// </summary>
internal static unsafe void ConvertBooleanOperationsTypeToNative(ref BooleanOperationsTypeProxy managedObj, BooleanOperationsType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
{
   *nativeObj = (BooleanOperationsType.Enum)managedObj;
}
/// <summary>
/// A zero handle gives a null proxy without calling the converter, so SolidFromGeometryNative is
/// only ever given a non-zero handle. The same pattern is used for the other NativeTo converters
/// below.
/// </summary>
internal static unsafe void ConvertNativeToSolid(GeometryHandle* nativeObj, ref SolidProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      // Reached only with a non-zero handle; a default-valued final argument is passed, as in the
      // other forwarding converters.
      SolidFromGeometryNative(nativeObj, ref managedObj, default);
   }
}
internal static unsafe void ConvertPlaneToNative(ref PlaneProxy managedObj, Plane** nativeObj, ManagedProxyToNativeParameter convParam)
{
   // Forwards the ref proxy, the output slot and the parameter unchanged, plus a default-valued
   // final argument.
   PlaneToNative(ref managedObj, nativeObj, convParam, default);
}
internal static unsafe void ConvertSolidToNative(ref SolidProxy managedObj, Geometry** nativeObj, ManagedProxyToNativeParameter convParam)
{
   SolidToNative(ref managedObj, nativeObj, convParam, default);
}
internal static unsafe void ConvertSolidOptionsToNative(ref SolidOptionsProxy managedObj, SolidOptions** nativeObj, ManagedProxyToNativeParameter convParam)
{
   SolidOptionsToNative(ref managedObj, nativeObj, convParam, default);
}
/// <summary>
/// Same zero test as IsNullGeometryHandle; the IsNull helpers in this file differ only in handle
/// type.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullArcHandle(ArcHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullCurveHandle(CurveHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullHermiteSplineHandle(HermiteSplineHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullLineHandle(LineHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullNurbSplineHandle(NurbSplineHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullTransformHandle(TransformHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
/// <summary>
/// Forwards to CurveToNative with a default-valued final argument; null handling is left to that
/// call.
/// </summary>
internal static unsafe void ConvertCurveToNative(ref CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam)
{
   CurveToNative(ref managedObj, nativeObj, convParam, default);
}
/// <summary>
/// Value types cannot be null, so convParam is ignored and the int is copied straight into the
/// slot.
/// </summary>
internal static unsafe void ConvertIntToNative(ref int managedObj, int* nativeObj, ManagedProxyToNativeParameter convParam)
{
   *nativeObj = managedObj;
}
/// <summary>
/// Copies the double read from nativeObj, which must therefore be a valid pointer.
/// </summary>
internal static unsafe void ConvertNativeToDouble(double* nativeObj, ref double managedObj)
{
   managedObj = *nativeObj;
}
internal static unsafe void ConvertDoubleToNative(ref double managedObj, double* nativeObj, ManagedProxyToNativeParameter convParam)
{
   *nativeObj = managedObj;
}
internal static unsafe void ConvertBoolToNative(ref bool managedObj, bool* nativeObj, ManagedProxyToNativeParameter convParam)
{
   *nativeObj = managedObj;
}
/// <summary>
/// Unlike the handle-based NativeTo converters, this one does no zero check and passes the Trf
/// pointer straight on.
/// </summary>
internal static unsafe void ConvertNativeToTransform(Trf* nativeObj, ref TransformProxy managedObj)
{
   TransformFromTrfNative(nativeObj, ref managedObj, default);
}
/// <summary>
/// Ref overload that forwards the proxy by value, so it inherits the UseNull or throw null handling
/// shown above.
/// </summary>
internal static unsafe void ConvertTransformRefToNative(ref TransformProxy managedObj, Trf** nativeObj, ManagedProxyToNativeParameter convParam)
{
   ConvertTransformToNative(managedObj, nativeObj, convParam);
}
/// <summary>
/// A zero curve handle gives a null proxy; only non-zero handles reach CurveFromNative.
/// </summary>
internal static unsafe void ConvertNativeToCurve(CurveHandle* nativeObj, ref CurveProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      CurveFromNative(nativeObj, ref managedObj, default);
   }
}
/// <summary>
/// The proxy is forwarded by value, so XYZToNative cannot replace the caller's reference.
/// </summary>
internal static unsafe void ConvertXYZToNative(ref XYZProxy managedObj, XYZUtils.XYZ* nativeObj, ManagedProxyToNativeParameter convParam)
{
   XYZToNative(managedObj, nativeObj, convParam, default);
}
internal static unsafe void ConvertNativeToLine(LineHandle* nativeObj, ref LineProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      LineFromNative(nativeObj, ref managedObj, default);
   }
}
internal static unsafe void ConvertNativeToArc(ArcHandle* nativeObj, ref ArcProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      ArcFromNative(nativeObj, ref managedObj, default);
   }
}
/// <summary>
/// Builds a default tag value and passes it as the last argument, along with the list, slot and
/// parameter unchanged.
/// </summary>
internal static unsafe void ConvertDoubleListToNative(ref IList<double> managedObj, NativeHandleValue* nativeObj, ManagedProxyToNativeParameter convParam)
{
   _api_proxytype_tag_arr tag = default(_api_proxytype_tag_arr);
   DoubleListToNative(ref managedObj, nativeObj, convParam, tag);
}
internal static unsafe void ConvertXYZListToNative(ref IList<XYZProxy> managedObj, XYZArrayNative* nativeObj, ManagedProxyToNativeParameter convParam)
{
   _api_proxytype_tag_arr tag = default(_api_proxytype_tag_arr);
   XYZListToNative(ref managedObj, nativeObj, convParam, tag);
}
/// <summary>
/// Ref overload forwarding to ConvertHermiteSplineToNative, which handles the null cases.
/// </summary>
internal static unsafe void ConvertHermiteSplineRefToNative(ref HermiteSplineProxy managedObj, GHermiteSpline** nativeObj, ManagedProxyToNativeParameter convParam)
{
   ConvertHermiteSplineToNative(managedObj, nativeObj, convParam);
}
internal static unsafe void ConvertNativeToNurbSpline(NurbSplineHandle* nativeObj, ref NurbSplineProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      NurbSplineFromNative(nativeObj, ref managedObj, default);
   }
}
internal static unsafe void ConvertNativeToHermiteSpline(HermiteSplineHandle* nativeObj, ref HermiteSplineProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      HermiteSplineFromNative(nativeObj, ref managedObj, default);
   }
}
internal static unsafe void ConvertHermiteSplineTangentsRefToNative(ref HermiteSplineTangentsProxy managedObj, HermiteSplineTangents** nativeObj, ManagedProxyToNativeParameter convParam)
{
   ConvertHermiteSplineTangentsToNative(managedObj, nativeObj, convParam);
}
internal static unsafe void ConvertDocumentRefToNative(ref DocumentProxy managedObj, ADocument** nativeObj, ManagedProxyToNativeParameter convParam)
{
   ConvertDocumentToNative(managedObj, nativeObj, convParam);
}
/// <summary>
/// No zero check happens here; the pointer goes straight to DataStorageFromNative.
/// </summary>
internal static unsafe void ConvertNativeToDataStorage(DataStorage* nativeObj, ref DataStorageProxy managedObj)
{
   DataStorageFromNative(nativeObj, ref managedObj, default);
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullFaceSecondDerivativesHandle(FaceSecondDerivativesHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
internal static unsafe void ConvertFaceRefToNative(ref FaceProxy managedObj, GFace** nativeObj, ManagedProxyToNativeParameter convParam)
{
   ConvertFaceToNative(managedObj, nativeObj, convParam);
}
internal static unsafe void ConvertUVToNative(ref UVProxy managedObj, UVUtils.UV* nativeObj, ManagedProxyToNativeParameter convParam)
{
   UVToNative(managedObj, nativeObj, convParam, default);
}
/// <summary>
/// Checks the handle for zero itself, then delegates to ConvertNativeToFaceSecondDerivatives, which
/// also clears the handle and takes the pointer.
/// </summary>
internal static unsafe void ConvertNativeToFaceSecondDerivativesOrNull(FaceSecondDerivativesHandle* nativeObj, ref FaceSecondDerivativesProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      ConvertNativeToFaceSecondDerivatives(nativeObj, ref managedObj);
   }
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullAssetHandle(AssetHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
/// <summary>
/// The nint is written as a raw pointer, so 0 becomes a null pointer and no parameter checks apply.
/// </summary>
internal static unsafe void ConvertIntPtrToNative(ref nint managedObj, void** nativeObj, ManagedProxyToNativeParameter convParam)
{
   *nativeObj = (void*)managedObj;
}
/// <summary>
/// A zero asset handle gives a null proxy without calling AssetFromNative.
/// </summary>
internal static unsafe void ConvertNativeToAsset(AssetHandle* nativeObj, ref AssetProxy managedObj)
{
   if (*(long*)nativeObj == 0L)
   {
      managedObj = null;
   }
   else
   {
      AssetFromNative(nativeObj, ref managedObj, default);
   }
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsNullSolidBodyHandle(SolidBodyHandle* x, void* unused)
{
   long value = *(long*)x;
   return value == 0L;
}
/// <summary>
/// Passes the proxy by value along with a default-valued final argument; null handling is left to
/// ElementIdToNative.
/// </summary>
internal static unsafe void ConvertElementIdToNative(ref ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam)
{
   ElementIdToNative(managedObj, nativeObj, convParam, default);
}
}
