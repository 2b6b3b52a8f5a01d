/*
 * Gives managed code proxies over native objects. Each NativeObjectProxy<T> owns one native
 * pointer, which subclasses reach only through getValidObject. After Dispose frees that pointer
 * and clears the field, every accessor throws InvalidObjectExceptionProxy instead of handing out a
 * stale pointer. The geometry proxies all store a GNode pointer, and their accessors reinterpret
 * that same address as Geometry, GCurve, GHermiteSpline or GFace. ElementIdProxy, XYZProxy and
 * UVProxy hold plain values and own no native memory, and ElementProxy gives subclasses a
 * Dispose(bool) hook.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// Owns one native object of type T, as the proxies of allproxies.cs do through m_pOwnedObject:
    /// Dispose frees it, and from then on getValidObject throws instead of returning null.
    /// </summary>
    internal class NativeObjectProxy<T> : IDisposable where T : unmanaged
    {
        /// <summary>
        /// Null once Dispose has run; a proxy built from a null pointer is in the same state from
        /// the start, so its first access throws.
        /// </summary>
        protected unsafe T* m_pOwnedObject;

        /// <summary>
        /// The pointer is stored as given, not copied, so from here on the proxy is the one that
        /// frees it.
        /// </summary>
        internal unsafe NativeObjectProxy(T* pNativeObj)
        {
            m_pOwnedObject = pNativeObj;
        }

        /// <summary>
        /// Every typed accessor below goes through here, so the disposed check lives in one place.
        /// For a disposed LineProxy the message reads "Cannot access disposed object of type
        /// Line.", since every "Proxy" in the class name is removed.
        /// </summary>
        protected unsafe T* getValidObject()
        {
            T* owned = m_pOwnedObject;
            if (owned == null)
            {
                string message = "Cannot access disposed object of type " + GetType().Name.Replace("Proxy", "") + ".";
                // The FunctionIdProxy is fixed text naming this method, whichever subclass
                // accessor made the call.
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("NativeObjectProxies.cs", 25, "Autodesk::Revit::Proxy::DB::NativeObjectProxy::getValidObject"), message);
            }
            // Keeps the proxy reachable until the pointer has been read, so the garbage collector
            // cannot treat it as dead partway through this call.
            GC.KeepAlive(this);
            return owned;
        }

        /// <summary>
        /// Frees the owned object once; a second call finds null and does nothing.
        /// </summary>
        public unsafe void Dispose()
        {
            // The field is cleared before FreeMemory runs, so a repeated Dispose and any later
            // getValidObject see null rather than the freed address.
            T* owned = m_pOwnedObject;
            m_pOwnedObject = null;
            if (owned != null)
            {
                global::Module1.FreeMemory(owned);
            }
            // Called even when nothing was owned, so no finalizer is run for a disposed proxy.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Base of the geometry proxies: solids, curves and faces hold their native object as a GNode,
    /// and the geometry-object converters take it as one.
    /// </summary>
    internal class GeometryObjectProxy : NativeObjectProxy<GNode>
    {
        internal unsafe GeometryObjectProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }

        /// <summary>
        /// Returns the stored GNode pointer unchanged, for converters that accept any geometry
        /// object.
        /// </summary>
        internal unsafe GNode* getNativeObjectAsConstGNode()
        {
            return getValidObject();
        }
    }

    internal class SolidProxy : GeometryObjectProxy
    {
        internal unsafe SolidProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }

        /// <summary>
        /// Both Solid accessors return the same address cast to Geometry; they differ only in name.
        /// </summary>
        internal unsafe Geometry* getNativeObjectAsConstGeometry()
        {
            return (Geometry*)getValidObject();
        }

        internal unsafe Geometry* getNativeObjectAsGeometry()
        {
            return (Geometry*)getValidObject();
        }
    }

    internal class CurveProxy : GeometryObjectProxy
    {
        internal unsafe CurveProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }

        /// <summary>
        /// Line, arc and NURB spline proxies reach their pointer through this accessor, as GCurve,
        /// because they add no accessor of their own.
        /// </summary>
        internal unsafe GCurve* getNativeObjectAsConstGCurve()
        {
            return (GCurve*)getValidObject();
        }
    }

    internal class LineProxy : CurveProxy
    {
        internal unsafe LineProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }
    }

    internal class ArcProxy : CurveProxy
    {
        internal unsafe ArcProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }
    }

    internal class NurbSplineProxy : CurveProxy
    {
        internal unsafe NurbSplineProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }
    }

    internal class HermiteSplineProxy : CurveProxy
    {
        internal unsafe HermiteSplineProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }

        /// <summary>
        /// The same address as the GCurve and GNode accessors, cast once more.
        /// </summary>
        internal unsafe GHermiteSpline* getNativeObjectAsConstGHermiteSpline()
        {
            return (GHermiteSpline*)getValidObject();
        }
    }

    internal class FaceProxy : GeometryObjectProxy
    {
        internal unsafe FaceProxy(GNode* pNativeObj) : base(pNativeObj)
        {
        }

        /// <summary>
        /// Faces share the GNode storage of the other geometry proxies; only this cast sets them
        /// apart.
        /// </summary>
        internal unsafe GFace* getNativeObjectAsConstGFace()
        {
            return (GFace*)getValidObject();
        }
    }

    /// <summary>
    /// From here on, the proxies own their native type directly, so T is that type and each
    /// accessor returns getValidObject with no cast.
    /// </summary>
    internal class PlaneProxy : NativeObjectProxy<Plane>
    {
        internal unsafe PlaneProxy(Plane* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe Plane* getNativeObjectAsPlane()
        {
            return getValidObject();
        }
    }

    internal class SolidOptionsProxy : NativeObjectProxy<SolidOptions>
    {
        internal unsafe SolidOptionsProxy(SolidOptions* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe SolidOptions* getNativeObjectAsSolidOptions()
        {
            return getValidObject();
        }
    }

    internal class HermiteSplineTangentsProxy : NativeObjectProxy<HermiteSplineTangents>
    {
        internal unsafe HermiteSplineTangentsProxy(HermiteSplineTangents* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe HermiteSplineTangents* getNativeObjectAsHermiteSplineTangents()
        {
            return getValidObject();
        }
    }

    internal class TransformProxy : NativeObjectProxy<Trf>
    {
        internal unsafe TransformProxy(Trf* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe Trf* getNativeObjectAsTrf()
        {
            return getValidObject();
        }
    }

    internal class DocumentProxy : NativeObjectProxy<ADocument>
    {
        internal unsafe DocumentProxy(ADocument* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe ADocument* getNativeObjectAsADocument()
        {
            return getValidObject();
        }
    }

    internal class CurveLoopProxy : NativeObjectProxy<CurveLoop>
    {
        internal unsafe CurveLoopProxy(CurveLoop* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe CurveLoop* getNativeObjectAsCurveLoop()
        {
            return getValidObject();
        }
    }

    internal class FrameProxy : NativeObjectProxy<Frame>
    {
        internal unsafe FrameProxy(Frame* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe Frame* getNativeObjectAsFrame()
        {
            return getValidObject();
        }
    }

    internal class VertexPairProxy : NativeObjectProxy<VertexPair>
    {
        internal unsafe VertexPairProxy(VertexPair* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe VertexPair* getNativeObjectAsVertexPair()
        {
            return getValidObject();
        }
    }

    internal class AddInIdProxy : NativeObjectProxy<AddInId>
    {
        internal unsafe AddInIdProxy(AddInId* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe AddInId* getNativeObjectAsAddInId()
        {
            return getValidObject();
        }
    }

    internal class ExportLayerKeyProxy : NativeObjectProxy<ExportLayerKey>
    {
        internal unsafe ExportLayerKeyProxy(ExportLayerKey* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe ExportLayerKey* getNativeObjectAsExportLayerKey()
        {
            return getValidObject();
        }
    }

    internal class ForgeTypeIdProxy : NativeObjectProxy<ForgeTypeId>
    {
        internal unsafe ForgeTypeIdProxy(ForgeTypeId* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe ForgeTypeId* getNativeObjectAsForgeTypeId()
        {
            return getValidObject();
        }
    }

    internal class View3DProxy : NativeObjectProxy<DBView3d>
    {
        internal unsafe View3DProxy(DBView3d* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe DBView3d* getNativeObjectAsDBView3d()
        {
            return getValidObject();
        }
    }

    internal class ElementFilterProxy : NativeObjectProxy<ElementFilter>
    {
        internal unsafe ElementFilterProxy(ElementFilter* pNativeObj) : base(pNativeObj)
        {
        }

        internal unsafe ElementFilter* getNativeObjectAsElementFilter()
        {
            return getValidObject();
        }
    }

    /// <summary>
    /// Wraps the Pick that a native reference handle holds.
    /// </summary>
    internal class ReferenceProxy : NativeObjectProxy<Pick>
    {
        /// <summary>
        /// Has no accessor, so only code in this class hierarchy can reach the protected Pick
        /// pointer; Dispose still frees it.
        /// </summary>
        internal unsafe ReferenceProxy(Pick* pNativeObj) : base(pNativeObj)
        {
        }
    }

    /// <summary>
    /// Has no accessor either; the GRep it owns is freed on Dispose.
    /// </summary>
    internal class GeometryElementProxy : NativeObjectProxy<GRep>
    {
        internal unsafe GeometryElementProxy(GRep* pNativeObj) : base(pNativeObj)
        {
        }
    }

    /// <summary>
    /// Base of the element proxies; DataStorageProxy overrides Dispose(bool) to release its own
    /// resources first.
    /// </summary>
    internal class ElementProxy : IDisposable
    {
        /// <summary>
        /// Does nothing here; an override runs its own release, getting disposing true when called
        /// from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // Runs after Dispose(true), so a finalizer is not run for an object already released.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// An element id held by value, as copied from the native ElementId.
    /// </summary>
    internal class ElementIdProxy
    {
        /// <summary>
        /// A copy of the native ElementId struct, so the proxy has no native memory to free and
        /// needs no Dispose.
        /// </summary>
        internal readonly global::ElementId m_id;

        internal ElementIdProxy(global::ElementId id)
        {
            m_id = id;
        }
    }

    /// <summary>
    /// A point held by value; the converters write it into native storage.
    /// </summary>
    internal class XYZProxy
    {
        /// <summary>
        /// Readonly, so a point cannot change after construction and can be written to native
        /// storage any number of times.
        /// </summary>
        internal readonly double X;
        internal readonly double Y;
        internal readonly double Z;

        internal XYZProxy(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// A surface parameter pair held by value; the converters write it into native storage.
    /// </summary>
    internal class UVProxy
    {
        /// <summary>
        /// U and V are the two doubles, 16 bytes in all, that ConvertUVToNative writes.
        /// </summary>
        internal readonly double U;
        internal readonly double V;

        internal UVProxy(double u, double v)
        {
            U = u;
            V = v;
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Visual
{
    /// <summary>
    /// Owns its RenderingAsset in the same way the DB proxies own theirs, through the same base
    /// class; it exposes no accessor.
    /// </summary>
    internal class AssetProxy : NativeObjectProxy<RenderingAsset>
    {
        internal unsafe AssetProxy(RenderingAsset* pNativeObj) : base(pNativeObj)
        {
        }
    }
}
