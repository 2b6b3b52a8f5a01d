// What a caller of the library does, on the host stand-in in stubs/: native objects become
// proxies and go back, lists cross both ways, and errors are reported as the host expects.
using System;
using System.Collections.Generic;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal static unsafe class Program
{
    private static void Main()
    {
        // A native line in a handle becomes a proxy that owns it; the handle is cleared.
        void* line = Module1.@new(96ul);
        long handle = (long)line;
        LineProxy proxy = null;
        Module1.ConvertNativeToLine((LineHandle*)&handle, ref proxy);
        Console.WriteLine($"handle after conversion: {handle}");

        // Back to native: the proxy gives its pointer; a null proxy gives null or throws.
        GCurve* curve = null;
        Module1.ConvertCurveToNative(proxy, &curve, new ManagedProxyToNativeParameter(ManagedProxyToNativeOption.ThrowIfNull, "curve"));
        Console.WriteLine($"proxy gives back the same pointer: {(nint)curve == (nint)line}");
        Module1.ConvertCurveToNative(null, &curve, new ManagedProxyToNativeParameter(ManagedProxyToNativeOption.UseNull, "curve"));
        Console.WriteLine($"null proxy with UseNull gives: {(nint)curve}");
        try
        {
            Module1.ConvertCurveToNative(null, &curve, new ManagedProxyToNativeParameter(ManagedProxyToNativeOption.ThrowIfNull, "curve"));
        }
        catch (ArgumentNullExceptionProxy e)
        {
            Console.WriteLine($"null proxy otherwise throws: {e.Message}");
        }

        // A list of element ids goes to a native set and comes back in ascending order.
        ICollection<ElementIdProxy> ids = new List<ElementIdProxy>();
        foreach (long id in new long[] { 42, 7, 19 })
        {
            ids.Add(new ElementIdProxy(new ElementId { Value = id }));
        }
        long* set = stackalloc long[3];
        Module1.ElementIdSetToNative(ref ids, (crs_impl.ElementIdSetNative*)set, null);
        ICollection<ElementIdProxy> back = null;
        Module1.ElementIdSetFromNative((crs_impl.ElementIdSetNative*)set, ref back);
        Console.Write("element ids back from the native set:");
        foreach (ElementIdProxy id in back)
        {
            Console.Write($" {id.m_id.Value}");
        }
        Console.WriteLine();

        // A disposed proxy has released its line, and using it throws.
        proxy.Dispose();
        try
        {
            Module1.ConvertCurveToNative(proxy, &curve, null);
        }
        catch (InvalidObjectExceptionProxy e)
        {
            Console.WriteLine($"disposed proxy throws: {e.Message}");
        }

        // Win32 error 5 (access denied) as an HRESULT.
        Console.WriteLine($"HRESULT_FROM_WIN32(5) = 0x{Module1.HRESULT_FROM_WIN32(5u):X8}");
    }
}
