/*
 * Exercises the Module1 converters between managed proxies and native storage, allocating native
 * blocks through the stub heap's @new and reading results back through raw pointers. To-native
 * calls take a ManagedProxyToNativeParameter, or null, whose option decides what a null proxy or
 * null collection does. From-native calls fill a ref proxy or collection from a pointer or a
 * handle word. Native vectors and sets are read as three pointer words: the first element, the end
 * of the elements, and a third word that equals the second in every vector these tests build or
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class ConverterTests
{
    /// <summary>
    /// UseNull turns a null proxy into a null or zeroed native value. Throws makes a null proxy
    /// raise ArgumentNullExceptionProxy whose ParamName is the "arg" given here.
    /// </summary>
    private static ManagedProxyToNativeParameter UseNull => new ManagedProxyToNativeParameter(ManagedProxyToNativeOption.UseNull, "arg");
    private static ManagedProxyToNativeParameter Throws => new ManagedProxyToNativeParameter(ManagedProxyToNativeOption.ThrowIfNull, "arg");

    [Fact]
    public void ProxyToNative_GivesThePointer_AndANullProxyFollowsTheOption()
    {
        // The same block is handed to the proxy, and the converter must write back this very
        // pointer into slot, not a copy of it.
        Geometry* geometry = (Geometry*)Module1.@new(88);
        SolidProxy solid = new SolidProxy((GNode*)geometry);
        Geometry* slot = null;
        Module1.ConvertSolidToNativeGeometry(ref solid, &slot, Throws);
        Assert.Equal((nint)geometry, (nint)slot);

        // Module1.cs and Module1.Converters.cs each have a converter here.
        SolidProxy noSolid = null;
        // slot still holds the geometry pointer from the call above, so the zero check shows that
        // UseNull overwrote it.
        Module1.ConvertSolidToNative(ref noSolid, &slot, UseNull);
        Assert.Equal(0, (nint)slot);
        // slot starts non-zero so that the test can tell whether the converter wrote zero over it.
        GHermiteSpline* spline = (GHermiteSpline*)0x1234;
        Module1.ConvertHermiteSplineToNative(null, &spline, UseNull);
        Assert.Equal(0, (nint)spline);

        // ParamName comes from the ManagedProxyToNativeParameter built by Throws, not from the
        // converter.
        var thrown = Assert.Throws<ArgumentNullExceptionProxy>(() => Module1.ConvertPlaneToNative(null, (Plane**)Module1.@new(8), Throws));
        Assert.Equal("arg", thrown.ParamName);
        Assert.Throws<ArgumentNullExceptionProxy>(() => Module1.ConvertFaceToNative(null, (GFace**)Module1.@new(8), Throws));

        // With no parameter at all, a null proxy leaves the slot unchanged, unlike UseNull, which
        // zeroed it above.
        spline = (GHermiteSpline*)0x1234;
        Module1.ConvertHermiteSplineToNative(null, &spline, null);
        Assert.Equal(0x1234, (nint)spline);
    }

    [Fact]
    public void ValuesToNative_AreWrittenIntoCallerStorage()
    {
        XYZProxy point = new XYZProxy(1.5, -2, 3);
        // Taking the address of xyz counts as assigning it in C#, so the test relies on the
        // converter to fill all three fields.
        XYZUtils.XYZ xyz;
        Module1.ConvertXYZToNative(ref point, &xyz, Throws);
        Assert.Equal((1.5, -2.0, 3.0), (xyz.x, xyz.y, xyz.z));
        UVProxy uv = new UVProxy(0.25, 0.75);
        UVUtils.UV nativeUv;
        Module1.ConvertUVToNative(ref uv, &nativeUv, Throws);
        Assert.Equal((0.25, 0.75), (nativeUv.u, nativeUv.v));
        ElementIdProxy id = new ElementIdProxy(new ElementId { Value = 31 });
        ElementId nativeId;
        Module1.ConvertElementIdToNative(ref id, &nativeId, Throws);
        Assert.Equal(31, nativeId.Value);

        // A null point with UseNull zeroes the target, replacing the 1.5, -2, 3 written above.
        XYZProxy noPoint = null;
        Module1.ConvertXYZToNative(ref noPoint, &xyz, UseNull);
        Assert.Equal((0.0, 0.0, 0.0), (xyz.x, xyz.y, xyz.z));
        Assert.Throws<ArgumentNullExceptionProxy>(() => Module1.ElementIdToNative(null, (ElementId*)Module1.@new(8), Throws, default));

        // Intersect maps to native 2, and a null parameter is accepted for this enum conversion.
        BooleanOperationsTypeProxy type = BooleanOperationsTypeProxy.Intersect;
        BooleanOperationsType.Enum nativeType;
        Module1.ConvertBooleanOperationsTypeToNative(ref type, &nativeType, null);
        Assert.Equal(2, (int)nativeType);
        bool flag = true;
        // nativeFlag starts false, so the assertion shows that the converter wrote true into it.
        bool nativeFlag = false;
        Module1.BoolToNative(ref flag, &nativeFlag, null, default);
        Assert.True(nativeFlag);
    }

    [Fact]
    public void StringToNative_FillsTheAString_AndANullStringFollowsTheOption()
    {
        // An AString is one pointer word to its characters, so 8 bytes hold it, and
        // GetAStringChars reads that word back.
        AString* native = (AString*)Module1.@new(8);
        string text = "wall";
        Module1.StringToNative(ref text, native, Throws);
        Assert.Equal("wall", new string(Module1.GetAStringChars(native)));

        string none = null;
        // A null string with UseNull leaves the pointer word zero, replacing the pointer to
        // "wall".
        Module1.StringToNative(ref none, native, UseNull);
        Assert.Equal(0, *(long*)native);
        Assert.Throws<ArgumentNullExceptionProxy>(() => Module1.StringToNative(ref none, native, Throws));
    }

    [Fact]
    public void NativeToProxy_ZeroGivesNull_ElseTheProxyTakesThePointerAndTheHandleIsCleared()
    {
        // solid starts non-null, so the null result shows that a zero handle replaces the old
        // proxy instead of keeping it.
        long handle = 0;
        SolidProxy solid = new SolidProxy(null);
        Module1.ConvertNativeToSolid((GeometryHandle*)&handle, ref solid);
        Assert.Null(solid);

        Geometry* geometry = (Geometry*)Module1.@new(88);
        // For a non-zero handle, the proxy takes the pointer and the handle word is set to zero,
        // as the next assertion checks.
        handle = (long)geometry;
        Module1.ConvertNativeToSolid((GeometryHandle*)&handle, ref solid);
        Assert.Equal(0, handle);
        Assert.Equal((nint)geometry, (nint)solid.getNativeObjectAsGeometry());

        // An arc's native object is compared through getNativeObjectAsConstGCurve, the accessor
        // the test uses for ArcProxy.
        GArc* arc = (GArc*)Module1.@new(136);
        handle = (long)arc;
        ArcProxy arcProxy = null;
        Module1.ConvertNativeToArc((ArcHandle*)&handle, ref arcProxy);
        Assert.Equal(0, handle);
        Assert.Equal((nint)arc, (nint)arcProxy.getNativeObjectAsConstGCurve());

        // The Trf and TemporaryGraphicsManager converters take the native pointer directly instead
        // of a handle word, so there is no handle to clear.
        Trf* trf = (Trf*)Module1.@new(96);
        TransformProxy transform = null;
        Module1.ConvertNativeToTransform(trf, ref transform);
        Assert.Equal((nint)trf, (nint)transform.getNativeObjectAsTrf());

        TemporaryGraphicsManager* manager = (TemporaryGraphicsManager*)Module1.@new(72);
        TemporaryGraphicsManagerProxy managerProxy = null;
        Module1.TemporaryGraphicsManagerFromNative(manager, ref managerProxy);
        Assert.Equal((nint)manager, (nint)managerProxy.getNativeObjectAsTemporaryGraphicsManager());
    }

    [Fact]
    public void ValuesFromNative_AreCopied()
    {
        ElementId id = new ElementId { Value = 12 };
        ElementIdProxy proxy = null;
        Module1.ConvertNativeToElementId(&id, ref proxy);
        // Changing id after the call leaves the proxy at 12, which shows that the ElementId was
        // copied into the proxy.
        id.Value = 13;
        Assert.Equal(12, proxy.m_id.Value);

        // The raw int is read through the enum pointer and is expected back unchanged as the proxy
        // value, replacing All.
        int unnamed = 0x40;
        FindReferenceTargetProxy target = FindReferenceTargetProxy.All;
        Module1.FindReferenceTargetFromNative((FindReferenceTarget.Enum*)&unnamed, ref target);
        Assert.Equal(0x40, (int)target);

        // A byte of 2 rather than 1 still gives true; the zero byte below gives false.
        byte two = 2;
        bool flag = false;
        Module1.BoolFromNative((bool*)&two, ref flag);
        Assert.True(flag);
        byte zero = 0;
        Module1.ConvertBoolFromNative((bool*)&zero, ref flag, default);
        Assert.False(flag);
    }

    /// <summary>
    /// Returns the elements as longs, counting them as the byte span divided by 8: first and end 16
    /// bytes apart give two elements. Because it asserts that the third word equals the second, a
    /// vector with spare capacity fails the test.
    /// </summary>
    private static long[] Vector(long* vector)
    {
        Assert.Equal(vector[1], vector[2]);
        return new Span<long>((void*)vector[0], (int)(vector[1] - vector[0]) / 8).ToArray();
    }

    [Fact]
    public void ListsToNative_CopyEveryElementInOrder()
    {
        // One three-word buffer is reused, and each call's result is read before the next call
        // writes over it.
        long* vector = stackalloc long[3];
        IList<double> doubles = new List<double> { 2.5, -1, 7 };
        Module1.ConvertDoubleListToNative(ref doubles, (NativeHandleValue*)vector, null);
        Assert.Equal(new[] { 2.5, -1, 7 }, new Span<double>((void*)vector[0], 3).ToArray());
        // Three doubles take 24 bytes, so the end word is the first word plus 24.
        Assert.Equal(vector[0] + 24, vector[1]);

        IList<XYZProxy> points = new List<XYZProxy> { new XYZProxy(1, 2, 3), new XYZProxy(4, 5, 6) };
        Module1.ConvertXYZListToNative(ref points, (XYZArrayNative*)vector, null);
        // Each XYZ is stored as its x, y and z doubles in turn, so two points give six doubles.
        Assert.Equal(new[] { 1.0, 2, 3, 4, 5, 6 }, new Span<double>((void*)vector[0], 6).ToArray());

        CurveLoop* first = (CurveLoop*)Module1.@new(40), second = (CurveLoop*)Module1.@new(40);
        IList<CurveLoopProxy> loops = new List<CurveLoopProxy> { new CurveLoopProxy(first), new CurveLoopProxy(second) };
        Module1.CurveLoopListToNative(ref loops, (CurveLoopListNative*)vector, Throws);
        Assert.Equal(new[] { (long)first, (long)second }, Vector(vector));

        GNode* line = (GNode*)Module1.@new(96), arc = (GNode*)Module1.@new(136);
        // With UseNull, the null middle entry becomes a zero pointer in its place, keeping the
        // order and the count of three; Throws rejects the same list.
        IList<GeometryObjectProxy> objects = new List<GeometryObjectProxy> { new LineProxy(line), null, new ArcProxy(arc) };
        Module1.GeometryObjectListToNative(ref objects, (GeometryObjectListNative*)vector, UseNull);
        Assert.Equal(new[] { (long)line, 0, (long)arc }, Vector(vector));
        Assert.Throws<ArgumentNullExceptionProxy>(() => Module1.GeometryObjectListToNative(ref objects, (GeometryObjectListNative*)Module1.@new(24), Throws));

        IList<double> none = null;
        // vector[0] is made non-zero first, so the all-zero result shows that a null list with
        // UseNull writes an empty vector over the old words.
        vector[0] = 1;
        Module1.ConvertDoubleListToNative(ref none, (NativeHandleValue*)vector, UseNull);
        Assert.Equal(new long[] { 0, 0, 0 }, new Span<long>(vector, 3).ToArray());
    }

    [Fact]
    public void SetsToNative_AreAscendingWithoutRepeats_AndComeBackInOrder()
    {
        long* set = stackalloc long[3];
        ICollection<ElementIdProxy> ids = new List<ElementIdProxy>();
        // The ids 9, 3, 9, 5 come back as 3, 5, 9: the native set is sorted ascending and keeps a
        // single copy of the repeated 9.
        foreach (long value in new long[] { 9, 3, 9, 5 })
        {
            ids.Add(new ElementIdProxy(new ElementId { Value = value }));
        }
        Module1.ElementIdSetToNative(ref ids, (crs_impl.ElementIdSetNative*)set, null);
        ICollection<ElementIdProxy> back = null;
        Module1.ElementIdSetFromNative((crs_impl.ElementIdSetNative*)set, ref back);
        Assert.Equal(new long[] { 3, 5, 9 }, back.Select(id => id.m_id.Value));

        VertexPair* low = (VertexPair*)Module1.@new(8), high = (VertexPair*)Module1.@new(8);
        // The blocks are swapped if needed so that low has the lower address, which lets the
        // assertion below check that VertexPair pointers are ordered by address.
        if (low > high)
        {
            VertexPair* higher = low;
            low = high;
            high = higher;
        }
        ICollection<VertexPairProxy> pairs = new List<VertexPairProxy> { new VertexPairProxy(high), new VertexPairProxy(low) };
        IList<ICollection<VertexPairProxy>> sets = new List<ICollection<VertexPairProxy>> { pairs, new List<VertexPairProxy> { new VertexPairProxy(high) } };
        // The result is a vector of vectors: set[0] points at the first inner vector's three
        // words, and 3 longs further on is the second. The first set, given high then low, comes
        // back as low then high.
        Module1.VertexPairSetListToNative(ref sets, (VertexPairSetListNative*)set, null);
        Assert.Equal(new[] { (long)low, (long)high }, Vector((long*)set[0]));
        Assert.Equal(new[] { (long)high }, Vector((long*)set[0] + 3));
    }

    [Fact]
    public void ListsFromNative_CopyEveryElementInOrder()
    {
        int* ints = stackalloc int[] { 4, 8, 15 };
        // The vector's first word is ints, and its second and third are ints + 3, so it spans 12
        // bytes and three ints.
        long* vector = stackalloc long[] { (long)ints, (long)(ints + 3), (long)(ints + 3) };
        ICollection<int> set = null;
        Module1.IntSetFromNative((crs_impl.IntSetNative*)vector, ref set);
        Assert.Equal(new[] { 4, 8, 15 }, set);

        IList<ModifierTypeProxy> modifiers = null;
        // The same int storage is read as ModifierType values, each coming back as the same
        // number.
        Module1.ModifierTypeListFromNative((BboSourceHandle*)vector, ref modifiers);
        Assert.Equal(new[] { 4, 8, 15 }, modifiers.Select(m => (int)m));

        long* handles = stackalloc long[] { (long)Module1.@new(24), (long)Module1.@new(24) };
        // references keeps the pointers because the conversion takes each handle and leaves zero
        // in its place, as the last assertion checks.
        long[] references = { handles[0], handles[1] };
        vector[0] = (long)handles;
        vector[1] = vector[2] = (long)(handles + 2);
        IList<ReferenceWithContextProxy> proxies = null;
        Module1.ReferenceWithContextListFromNative((ReferenceWithContextListNative*)vector, ref proxies);
        Assert.Equal(references, proxies.Select(p => (long)p.getNativeObjectAsReferenceWithContext()));
        Assert.Equal(new long[] { 0, 0 }, new Span<long>(handles, 2).ToArray());
    }
}
