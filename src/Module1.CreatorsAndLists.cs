/*
 * Moves data between managed proxies and native storage in both directions. Creators turn a native
 * handle or pointer into an owning proxy. The ManagedToNative converters first consult
 * IsNullToNative, which applies one set of null rules, and then write fields or pointer words into
 * caller storage. ListToNative lays any managed collection out as a three-word native vector,
 * calling a per-element converter for each slot, and the set converters then sort and deduplicate
 * that vector with SortNativeSet. The FromNative list readers walk a native vector and build a
 * complete List before assigning it, so a throw leaves the caller's reference as it was.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Visual;
using Autodesk.Revit.Proxy.Exceptions;

internal unsafe partial class Module1
{
    // The creators: the proxy takes the native object over. The Take helpers read the pointer and
    // clear the handle, so only the proxy frees the object afterwards.
    internal static void CreateSolidProxy(SolidBodyHandle* nativeObj, ref SolidProxy managedObj)
    {
        // Both solid creators yield a SolidProxy: this one takes a body handle, the next a
        // geometry handle, and each stores the pointer as a GNode.
        managedObj = new SolidProxy((GNode*)TakeBRep(nativeObj));
    }

    internal static void CreateSolidProxyFromGeometry(GeometryHandle* nativeObj, ref SolidProxy managedObj)
    {
        managedObj = new SolidProxy((GNode*)TakeGeometry(nativeObj));
    }

    internal static void CreateCurveProxy(CurveHandle* nativeObj, ref CurveProxy managedObj)
    {
        managedObj = new CurveProxy((GNode*)TakeCurve(nativeObj));
    }

    internal static void CreateLineProxy(LineHandle* nativeObj, ref LineProxy managedObj)
    {
        managedObj = new LineProxy((GNode*)TakeLine(nativeObj));
    }

    internal static void CreateArcProxy(ArcHandle* nativeObj, ref ArcProxy managedObj)
    {
        managedObj = new ArcProxy((GNode*)TakeArc(nativeObj));
    }

    internal static void CreateNurbSplineProxy(NurbSplineHandle* nativeObj, ref NurbSplineProxy managedObj)
    {
        managedObj = new NurbSplineProxy((GNode*)TakeNurbSpline(nativeObj));
    }

    internal static void CreateHermiteSplineProxy(HermiteSplineHandle* nativeObj, ref HermiteSplineProxy managedObj)
    {
        managedObj = new HermiteSplineProxy((GNode*)TakeHermiteSpline(nativeObj));
    }

    /// <summary>
    /// Proxies outside the geometry family are built on their own native type, so no GNode cast is
    /// made.
    /// </summary>
    internal static void CreateAssetProxy(AssetHandle* nativeObj, ref AssetProxy managedObj)
    {
        managedObj = new AssetProxy(TakeRenderingAsset(nativeObj));
    }

    internal static void CreateElementFilterProxy(ElementFilterHandle* nativeObj, ref ElementFilterProxy managedObj)
    {
        managedObj = new ElementFilterProxy(TakeElementFilter(nativeObj));
    }

    internal static void CreateReferenceProxy(ReferenceHandle* nativeObj, ref ReferenceProxy managedObj)
    {
        managedObj = new ReferenceProxy(TakePick(nativeObj));
    }

    internal static void CreateTransformProxy(TransformHandle* nativeObj, ref TransformProxy managedObj)
    {
        managedObj = new TransformProxy(TakeTrf(nativeObj));
    }

    // The creators below are handed the object itself rather than a handle.
    internal static void CreateTransformProxy(Trf* nativeObj, ref TransformProxy managedObj)
    {
        // No handle is cleared here: the proxy takes this pointer as it is and frees it on
        // Dispose, so the caller must not free it as well.
        managedObj = new TransformProxy(nativeObj);
    }

    internal static void CreateTemporaryGraphicsManagerProxy(TemporaryGraphicsManager* nativeObj, ref TemporaryGraphicsManagerProxy managedObj)
    {
        // The creator's result is cast, so anything other than a TemporaryGraphicsManagerProxy
        // would throw InvalidCastException.
        managedObj = (TemporaryGraphicsManagerProxy)TemporaryGraphicsManagerProxy_TemporaryGraphicsManager_Creator(nativeObj, true);
    }

    internal static void CreateGeometryElementProxy(GRep* nativeObj, ref GeometryElementProxy managedObj)
    {
        managedObj = new GeometryElementProxy(nativeObj);
    }

    internal static void CreateDataStorageProxy(DataStorage* nativeObj, ref DataStorageProxy managedObj)
    {
        managedObj = (DataStorageProxy)DataStorageProxy_DataStorage_Creator(nativeObj, true);
    }

    /// <summary>
    /// The null rules of the ManagedToNative converters, for a value written into caller storage of
    /// size bytes: a null managedObj with UseNull clears the storage, any other option throws
    /// ArgumentNullExceptionProxy naming convParam.ArgName, and a null convParam leaves the storage
    /// as it was. Answers true when managedObj was null and nothing is left to write.
    /// </summary>
    private static bool IsNullToNative(object managedObj, void* nativeObj, ulong size, ManagedProxyToNativeParameter convParam, [CallerMemberName] string converter = null, [CallerLineNumber] int line = 0, [CallerFilePath] string file = null)
    {
        if (managedObj != null)
        {
            return false;
        }
        // With no convParam a null value is accepted silently: the storage is not touched, and the
        // method still returns true so that the caller skips writing.
        if (convParam != null)
        {
            if (convParam.Option != ManagedProxyToNativeOption.UseNull)
            {
                // Caller info names the converter that received the null, and convParam.ToString()
                // gives the message, for example "The argument curve must not be null."
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy(file, line, converter), convParam.ArgName, convParam.ToString());
            }
            // Zeroes exactly size bytes, for example 24 for an XYZ, so every byte of the native
            // value becomes zero.
            new Span<byte>(nativeObj, (int)size).Clear();
        }
        return true;
    }

    /// <summary>
    /// Writes the string through InitAString; a null string follows the null rules above.
    /// </summary>
    internal static void ggr(string managedObj, AString* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // The 8 bytes cleared on UseNull are the AString storage as the null rules see it; a
        // non-null string goes to InitAString.
        if (!IsNullToNative(managedObj, nativeObj, 8ul, convParam))
        {
            InitAString(nativeObj, managedObj);
        }
    }

    internal static void ConvertXYZToNative(XYZProxy managedObj, XYZUtils.XYZ* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // The 24 bytes cover the three doubles written below, so UseNull clears the same span that
        // a value would fill.
        if (!IsNullToNative(managedObj, nativeObj, 24ul, convParam))
        {
            nativeObj->x = managedObj.X;
            nativeObj->y = managedObj.Y;
            nativeObj->z = managedObj.Z;
        }
    }

    internal static void ConvertUVToNative(UVProxy managedObj, UVUtils.UV* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // The 16 bytes cover the two doubles written below.
        if (!IsNullToNative(managedObj, nativeObj, 16ul, convParam))
        {
            nativeObj->u = managedObj.U;
            nativeObj->v = managedObj.V;
        }
    }

    internal static void ConvertElementIdToNative(ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // The ElementId struct is copied whole; 8 bytes is what UseNull clears for it.
        if (!IsNullToNative(managedObj, nativeObj, 8ul, convParam))
        {
            *nativeObj = managedObj.m_id;
        }
    }

    /// <summary>
    /// Converts one managed item into the slot that starts at nativeObj; ListToNative supplies the
    /// successive slot addresses.
    /// </summary>
    private delegate void ElementToNative<T>(T managedObj, byte* nativeObj, ManagedProxyToNativeParameter convParam);

    /// <summary>
    /// Lays the managed elements, in order, into a new native vector: three pointer words that hold
    /// the first element, one past the last and the end of the storage, which comes from
    /// AllocateRawBytes. A null collection follows the null rules above, UseNull giving an empty
    /// vector. Answers false when nothing was written.
    /// </summary>
    private static bool ListToNative<T>(ICollection<T> managedObj, void* nativeObj, ulong size, ManagedProxyToNativeParameter convParam, ElementToNative<T> convert, [CallerMemberName] string converter = null, [CallerLineNumber] int line = 0, [CallerFilePath] string file = null)
    {
        // Checks the collection itself against the three-word size of a vector and passes on its
        // own caller info, so an exception names the public converter rather than ListToNative.
        if (IsNullToNative(managedObj, nativeObj, 24ul, convParam, converter, line, file))
        {
            // For a null collection, UseNull has already cleared all three words to an empty
            // vector and the method returns true, so a set is still sorted. With no convParam the
            // storage is untouched and the method returns false.
            return convParam != null;
        }
        // For three XYZ items this is 3 × 24 = 72 bytes. The words become element, element+72 and
        // element+72, so the length equals the capacity.
        ulong bytes = (ulong)managedObj.Count * size;
        byte* element = (byte*)AllocateRawBytes(bytes);
        ((long*)nativeObj)[0] = (long)element;
        ((long*)nativeObj)[1] = (long)(element + bytes);
        ((long*)nativeObj)[2] = (long)(element + bytes);
        // Items go into the slots at element, element+24 and element+48 in enumeration order. Each
        // slot converter gets the same convParam, so a null item follows the same null rules for
        // its slot.
        foreach (T item in managedObj)
        {
            convert(item, element, convParam);
            element += size;
        }
        return true;
    }

    /// <summary>
    /// A native set is a vector of 8-byte keys in ascending order, each key once.
    /// </summary>
    private static void SortNativeSet(void* nativeObj)
    {
        // The first two words bound the keys in use; the third word, the end of storage, is left
        // alone.
        long* first = ((long**)nativeObj)[0];
        Span<long> keys = new Span<long>(first, (int)(((long**)nativeObj)[1] - first));
        // Sorted as signed 64-bit values.
        keys.Sort();
        int count = 0;
        // Keeps a key only if it differs from the last one kept, writing it at or behind the read
        // position. Keys 7, 7, 19 become 7, 19 with count 2, and the second word moves back 8
        // bytes.
        foreach (long key in keys)
        {
            if (count == 0 || key != keys[count - 1])
            {
                keys[count++] = key;
            }
        }
        ((long**)nativeObj)[1] = first + count;
    }

    internal static void DoubleListToNative(ref IList<double> managedObj, NativeHandleValue* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_arr tag)
    {
        // Doubles take 8-byte slots, and each item is passed by ref to the double converter.
        ListToNative(managedObj, nativeObj, 8ul, convParam, (item, element, param) => ConvertDoubleToNative(ref item, (double*)element, param));
    }

    internal static void XYZListToNative(ref IList<XYZProxy> managedObj, XYZArrayNative* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_arr tag)
    {
        // Slots of 24 bytes, each holding an XYZ written in place.
        ListToNative(managedObj, nativeObj, 24ul, convParam, (item, element, param) => ConvertXYZToNative(item, (XYZUtils.XYZ*)element, param));
    }

    internal static void ConvertCurveLoopList(ref IList<CurveLoopProxy> managedObj, CurveLoopListNative* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_ownerarrref tag)
    {
        // Each 8-byte slot receives a CurveLoop pointer, not the loop itself.
        ListToNative(managedObj, nativeObj, 8ul, convParam, (item, element, param) => ConvertCurveLoopToNative(item, (CurveLoop**)element, param));
    }

    internal static void ConvertGeometryObjectListToNative(ref IList<GeometryObjectProxy> managedObj, GeometryObjectListNative* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_arr tag)
    {
        // 8-byte slots of GNode pointers, one for each geometry object.
        ListToNative(managedObj, nativeObj, 8ul, convParam, (item, element, param) => ConvertGeometryObjectToNative(item, (GNode**)element, param));
    }

    internal static void ConvertElementIdSetToNative(ref ICollection<ElementIdProxy> managedObj, crs_impl.ElementIdSetNative* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_set tag)
    {
        // Sorted only when something was written; for the ids 42, 7, 19 the vector holds 7, 19, 42
        // afterwards.
        if (ListToNative(managedObj, nativeObj, 8ul, convParam, (item, element, param) => ConvertElementIdToNative(item, (ElementId*)element, param)))
        {
            SortNativeSet(nativeObj);
        }
    }

    internal static void ConvertVertexPairSetToNative(ref ICollection<VertexPairProxy> managedObj, crs_impl.NativeVertexPairSet* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_set tag)
    {
        // The slots hold VertexPair pointers, so the set is ordered and deduplicated by address.
        if (ListToNative(managedObj, nativeObj, 8ul, convParam, (item, element, param) => ConvertVertexPairToNative(item, (VertexPair**)element, param)))
        {
            SortNativeSet(nativeObj);
        }
    }

    internal static void ConvertVertexPairSetListToNative(ref IList<ICollection<VertexPairProxy>> managedObj, VertexPairSetListNative* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_arr tag)
    {
        // Each 24-byte slot is itself a three-word set vector, which ConvertVertexPairSetToNative
        // sorts on its own.
        ListToNative(managedObj, nativeObj, 24ul, convParam, (item, element, param) => ConvertVertexPairSetToNative(ref item, (crs_impl.NativeVertexPairSet*)element, param, default));
    }

    /// <summary>
    /// Walks the native vector of 4-byte values with the bbo iterators, from its first word to its
    /// second.
    /// </summary>
    internal static void ConvertModifierTypeList(BboSourceHandle* nativeObj, ref IList<ModifierTypeProxy> managedObj, _api_proxytype_tag_arr tag)
    {
        List<ModifierTypeProxy> list = new List<ModifierTypeProxy>();
        // The two longs are stack storage for the bbo iterators; the end iterator is built from
        // the vector's second word.
        long iterator;
        long end;
        InitBboFromSource(nativeObj, (std70.bbo*)&iterator);
        CopyBboFromSource((BboSourceHandle*)((long*)nativeObj + 1), (std70.bbo*)&end);
        for (; !IsEqualBboIterator((std70.bbo*)&iterator, (std70.bbo*)&end); AdvanceBboIterator((std70.bbo*)&iterator))
        {
            ModifierTypeProxy value = default;
            ConvertModifierTypeFromNative(GetBboValue((std70.bbo*)&iterator), ref value, default);
            list.Add(value);
        }
        managedObj = list;
    }

    /// <summary>
    /// Walks the native vector of handles with the bbq iterators; each proxy takes its object over
    /// and the handle in the vector is cleared.
    /// </summary>
    internal static void ConvertReferenceWithContextList(ReferenceWithContextListNative* nativeObj, ref IList<ReferenceWithContextProxy> managedObj, _api_proxytype_tag_ownerarr tag)
    {
        List<ReferenceWithContextProxy> list = new List<ReferenceWithContextProxy>();
        long iterator;
        long end;
        // Uses the same iterator layout as the bbo walk, over a vector of handles.
        InitBbqFromSource((BbqSourceHandle*)nativeObj, (std70.bbq*)&iterator);
        CopyBbqFromSource((BbqSourceHandle*)((long*)nativeObj + 1), (std70.bbq*)&end);
        for (; !IsEqualBbqIterator((std70.bbq*)&iterator, (std70.bbq*)&end); AdvanceBbqIterator((std70.bbq*)&iterator))
        {
            ReferenceWithContextProxy proxy = null;
            ConvertNativeToReferenceWithContext(GetBbqValue((std70.bbq*)&iterator), ref proxy);
            list.Add(proxy);
        }
        managedObj = list;
    }

    internal static void ConvertElementIdSetToManaged(crs_impl.ElementIdSetNative* nativeObj, ref ICollection<ElementIdProxy> managedObj, _api_proxytype_tag_set tag)
    {
        List<ElementIdProxy> list = new List<ElementIdProxy>();
        // Steps one ElementId at a time from the first word to the second; equal words, as left by
        // a UseNull clear, give an empty list. Order is kept, so a set built by
        // ConvertElementIdSetToNative reads back in ascending order.
        for (ElementId* element = ((ElementId**)nativeObj)[0]; element != ((ElementId**)nativeObj)[1]; element++)
        {
            ElementIdProxy proxy = null;
            ConvertNativeToElementId(element, ref proxy);
            list.Add(proxy);
        }
        managedObj = list;
    }

    internal static void ConvertIntSetToManaged(crs_impl.IntSetNative* nativeObj, ref ICollection<int> managedObj, _api_proxytype_tag_set tag)
    {
        List<int> list = new List<int>();
        // The same walk, in 4-byte int steps.
        for (int* element = ((int**)nativeObj)[0]; element != ((int**)nativeObj)[1]; element++)
        {
            int value = 0;
            IntFromNative(element, ref value);
            list.Add(value);
        }
        managedObj = list;
    }
}
