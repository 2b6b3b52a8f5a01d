/*
 * Wraps native objects in managed handles and proxies that either own a native object outright or
 * reach it through a weak proxy link whose target is read back with GetProxyLinkTarget. Each proxy
 * keeps an owned pointer and, for two of them, a weak handle; getValidObject prefers the owned
 * pointer, falls back to the weak handle, and throws InvalidObjectExceptionProxy when neither
 * yields an object. Explicit Dispose destroys and frees an owned object and then disposes the weak
 * handle, while the finalizer path either hands the object to a discarded-objects hospice,
 * destroys it only when IsFlagSet holds, or just drops the pointer. GC.KeepAlive calls keep each
 * wrapper reachable until its native calls return, so finalization cannot release native memory
 * mid-use.
 */
using System;

namespace Autodesk.Revit
{
    /// <summary>
    /// Holds at most one native proxy link at a time; a null m_weakPtr means no link, and assign
    /// replaces whatever link was there.
    /// </summary>
    internal class WeakObjectHandle : IDisposable
    {
        /// <summary>
        /// Null until assign stores a constructed link, and set back to null by deleteWeakPointer.
        /// </summary>
        private unsafe InCanvasControlDataHandle* m_weakPtr;

        internal unsafe WeakObjectHandle()
        {
            m_weakPtr = null;
        }

        /// <summary>
        /// Dispose(bool) ignores its flag, so the link is deleted on the finalizer path as well.
        /// </summary>
        ~WeakObjectHandle()
        {
            Dispose(false);
        }

        /// <summary>
        /// Deletes any earlier link first so reassigning does not leak it, then allocates a link
        /// and constructs it over the referenceable form of pObject; a null pObject gives a link
        /// whose target is null, so isValid then answers false.
        /// </summary>
        internal unsafe void assign(InCanvasControlData* pObject)
        {
            deleteWeakPointer();
            // If the allocation returns null, created stays null and m_weakPtr ends null, since
            // deleteWeakPointer has already cleared it.
            InCanvasControlDataHandle* handle = (InCanvasControlDataHandle*)Module1.@new(8ul);
            // Set only after construction finishes; if ToReferenceableClass or ConstructProxyLink
            // throws, the finally block frees the raw allocation with the same size given to new,
            // and the exception propagates with m_weakPtr still null.
            bool constructed = false;
            InCanvasControlDataHandle* created;
            try
            {
                if (handle != null)
                {
                    ReferenceableClass* referenceable;
                    if (pObject != null)
                    {
                        referenceable = Module1.ToReferenceableClass((ReferenceableClass*)pObject);
                    }
                    else
                    {
                        referenceable = null;
                    }
                    Module1.ConstructProxyLink((ProxyLink*)handle, referenceable);
                    created = handle;
                }
                else
                {
                    created = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(handle, 8ul);
                }
            }
            // Stored only after the try completes, so the field never points at a link whose
            // construction failed.
            m_weakPtr = created;
        }

        /// <summary>
        /// Validates the handle with validateManagedInstance, reads the link target, validates that
        /// too, and returns it; the proxies' getValidObject uses this for objects they do not own.
        /// </summary>
        internal unsafe InCanvasControlData* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            InCanvasControlData* target = (InCanvasControlData*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(target);
            // Keeps this wrapper from being finalized, which would delete m_weakPtr, until the
            // native reads above have finished.
            GC.KeepAlive(this);
            return target;
        }

        /// <summary>
        /// Makes the same two checks as getValidPtr, but answers false instead of throwing.
        /// </summary>
        internal unsafe bool isValid()
        {
            // The null test short-circuits, so after Dispose (m_weakPtr null) the answer is false
            // without calling GetProxyLinkTarget.
            bool valid = m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        /// <summary>
        /// The finally block clears the field even if DeleteInCanvasHandle throws, so a later call
        /// finds null and deletes nothing; repeated calls are harmless.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                InCanvasControlDataHandle* handle = m_weakPtr;
                if (handle != null)
                {
                    Module1.DeleteInCanvasHandle(handle, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Both the explicit and the finalizer path do the same thing: delete the link.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// Finalization is suppressed after the explicit release, so the link is not deleted a
        /// second time from the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Same shape as WeakObjectHandle but over a NativeGraphicsPointer; nothing in this class sets
    /// m_weakPtr, so while it is null isValid answers false and deleteWeakPointer does nothing.
    /// </summary>
    internal class WeakGraphicsHandle : IDisposable
    {
        private unsafe NativeGraphicsPointer* m_weakPtr;

        ~WeakGraphicsHandle()
        {
            Dispose(false);
        }

        /// <summary>
        /// The same checks as WeakObjectHandle.getValidPtr, on the graphics link.
        /// </summary>
        internal unsafe TemporaryGraphicsManager* getValidPtr()
        {
            // The handle is checked before the link target is read, and the target is checked
            // before it is returned.
            Module1.validateManagedInstance(m_weakPtr);
            TemporaryGraphicsManager* target = (TemporaryGraphicsManager*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(target);
            GC.KeepAlive(this);
            return target;
        }

        internal unsafe bool isValid()
        {
            // Short-circuits on a null link, exactly as WeakObjectHandle.isValid does.
            bool valid = m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        /// <summary>
        /// Deletes through DeleteProxyHandle, and the finally block clears the field even if that
        /// call throws.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                NativeGraphicsPointer* handle = m_weakPtr;
                if (handle != null)
                {
                    Module1.DeleteProxyHandle(handle, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// The disposing flag is not read; both paths delete the link.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            deleteWeakPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// Each instance either owns its native object or refers to it through the weak handle, chosen
    /// once in the constructor.
    /// </summary>
    internal class InCanvasControlDataProxy : IDisposable
    {
        /// <summary>
        /// Created in both modes, so Dispose can dispose it without checking which mode is in use.
        /// </summary>
        protected readonly Autodesk.Revit.WeakObjectHandle m_wpRefObject;
        /// <summary>
        /// Non-null means this proxy must destroy the object; set to null once it has been
        /// released.
        /// </summary>
        protected unsafe global::InCanvasControlData* m_pOwnedObject;

        /// <summary>
        /// An owned object goes to m_pOwnedObject; any other is reached through the weak link.
        /// </summary>
        internal unsafe InCanvasControlDataProxy(global::InCanvasControlData* pNativeObj, bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.WeakObjectHandle();
            if (owned)
            {
                m_pOwnedObject = pNativeObj;
            }
            else
            {
                m_wpRefObject.assign(pNativeObj);
            }
        }

        ~InCanvasControlDataProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the owned object on the explicit path and suppresses finalization, so the
        /// finalizer branch of ReleaseUnmanagedResources cannot run afterwards.
        /// </summary>
        private void ReleaseOwned()
        {
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true the object is destructed and then freed with the same size delete
        /// uses; on the finalizer path it goes to the discarded-objects hospice if an owner exists,
        /// is destroyed directly only when IsFlagSet is true, and is otherwise dropped without
        /// freeing.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            global::InCanvasControlData* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    global::Module1.DestructInCanvasControlData(owned);
                    global::Module1.delete(owned, 48ul);
                }
                else if (global::Module1.GetDiscardedObjectsOwner() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.GetDiscardedObjectsHospice(global::Module1.GetDiscardedObjectsOwner());
                    global::InCanvasControlData* discarded = m_pOwnedObject;
                    global::Module1.DiscardInCanvasControlData(hospice, discarded);
                }
                else if (global::Module1.IsFlagSet())
                {
                    global::InCanvasControlData* remaining = m_pOwnedObject;
                    if (remaining != null)
                    {
                        global::Module1.DestructInCanvasControlData(remaining);
                        global::Module1.delete(remaining, 48ul);
                    }
                }
                // Cleared in every branch, so a second call finds null and does nothing.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// An owned object counts as valid without further checks; otherwise the weak link decides,
        /// and a link with a null target gives false.
        /// </summary>
        public unsafe bool IsValidObject
        {
            get
            {
                bool valid;
                if (m_pOwnedObject != null)
                {
                    valid = true;
                }
                else
                {
                    valid = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return valid;
            }
        }

        /// <summary>
        /// Prefers the owned pointer; otherwise the weak handle's checks run, and a null result
        /// turns into the disposed-object exception.
        /// </summary>
        protected unsafe global::InCanvasControlData* getValidObject()
        {
            global::InCanvasControlData* result;
            global::InCanvasControlData* owned = m_pOwnedObject;
            if (owned != null)
            {
                result = owned;
            }
            else
            {
                result = m_wpRefObject.getValidPtr();
            }
            if (result == null)
            {
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\gensrc\\APIInCanvasControlDataProxy.cpp", 185, "Autodesk::Revit::Proxy::DB::InCanvasControlDataProxy::getValidObject"), "Cannot access disposed object of type InCanvasControlData.");
            }
            // Keeps the proxy alive until the pointer has been chosen, so the finalizer cannot
            // release it in between.
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Gives other code the native pointer with the same checks and exception as
        /// getValidObject.
        /// </summary>
        internal unsafe global::InCanvasControlData* getNativeObjectAsInCanvasControlData()
        {
            return getValidObject();
        }

        /// <summary>
        /// On the explicit path the weak handle is disposed in finally even if releasing the owned
        /// object throws; the finalizer path touches only the owned object, since the weak handle
        /// has its own finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseOwned();
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        /// <summary>
        /// Explicit disposal releases the object now and stops the finalizer from running later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Always owns its native object and has no weak handle, so a released proxy has nothing to
    /// fall back on.
    /// </summary>
    internal class ReferenceWithContextProxy : IDisposable
    {
        /// <summary>
        /// Null after release; getValidObject throws from then on.
        /// </summary>
        protected unsafe global::ReferenceWithContext* m_pOwnedObject;

        /// <summary>
        /// The proxy always owns its object, so owned is not read.
        /// </summary>
        internal unsafe ReferenceWithContextProxy(global::ReferenceWithContext* pNativeObj, bool owned)
        {
            m_pOwnedObject = pNativeObj;
        }

        ~ReferenceWithContextProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// The same three-way release as InCanvasControlDataProxy, with 24 as the size given to
        /// delete.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            global::ReferenceWithContext* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    global::Module1.DestructReferenceWithContext(owned);
                    global::Module1.delete(owned, 24ul);
                }
                else if (global::Module1.GetDiscardedObjectsOwner() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.GetDiscardedObjectsHospice(global::Module1.GetDiscardedObjectsOwner());
                    global::ReferenceWithContext* discarded = m_pOwnedObject;
                    global::Module1.DiscardReferenceWithContext(hospice, discarded);
                }
                else if (global::Module1.IsFlagSet())
                {
                    global::ReferenceWithContext* remaining = m_pOwnedObject;
                    if (remaining != null)
                    {
                        global::Module1.DestructReferenceWithContext(remaining);
                        global::Module1.delete(remaining, 24ul);
                    }
                }
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Unlike the other proxies there is no fallback: a null owned pointer throws at once.
        /// </summary>
        protected unsafe global::ReferenceWithContext* getValidObject()
        {
            global::ReferenceWithContext* owned = m_pOwnedObject;
            if (owned == null)
            {
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\gensrc\\APIReferenceWithContextProxy.cpp", 122, "Autodesk::Revit::Proxy::DB::ReferenceWithContextProxy::getValidObject"), "Cannot access disposed object of type ReferenceWithContext.");
            }
            return owned;
        }

        internal unsafe global::ReferenceWithContext* getNativeObjectAsReferenceWithContext()
        {
            return getValidObject();
        }

        /// <summary>
        /// The explicit path suppresses finalization itself, so the finalizer branch never runs
        /// after an explicit release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseUnmanagedResources(true);
                GC.SuppressFinalize(this);
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Mirrors InCanvasControlDataProxy, using WeakGraphicsHandle as the weak side and FreeMemory
    /// instead of a sized delete.
    /// </summary>
    internal class TemporaryGraphicsManagerProxy : IDisposable
    {
        protected readonly Autodesk.Revit.WeakGraphicsHandle m_wpRefObject;
        protected unsafe global::TemporaryGraphicsManager* m_pOwnedObject;

        /// <summary>
        /// An owned manager goes to m_pOwnedObject; otherwise the proxy relies on the weak graphics
        /// link, which has no assign.
        /// </summary>
        internal unsafe TemporaryGraphicsManagerProxy(global::TemporaryGraphicsManager* pNativeObj, bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.WeakGraphicsHandle();
            if (owned)
            {
                m_pOwnedObject = pNativeObj;
            }
        }

        ~TemporaryGraphicsManagerProxy()
        {
            Dispose(false);
        }

        private void ReleaseOwned()
        {
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructs before FreeMemory on both direct paths, and hands the object to the hospice
        /// when a discarded-objects owner exists.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            global::TemporaryGraphicsManager* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    global::Module1.DestructTemporaryGraphicsManager(owned);
                    global::Module1.FreeMemory(owned);
                }
                else if (global::Module1.GetDiscardedObjectsOwner() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.GetDiscardedObjectsHospice(global::Module1.GetDiscardedObjectsOwner());
                    global::TemporaryGraphicsManager* discarded = m_pOwnedObject;
                    global::Module1.DiscardTemporaryGraphicsManager(hospice, discarded);
                }
                else if (global::Module1.IsFlagSet())
                {
                    global::TemporaryGraphicsManager* remaining = m_pOwnedObject;
                    if (remaining != null)
                    {
                        global::Module1.DestructTemporaryGraphicsManager(remaining);
                        global::Module1.FreeMemory(remaining);
                    }
                }
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// True for an owned manager; otherwise WeakGraphicsHandle.isValid decides, which is false
        /// while its link is null.
        /// </summary>
        public unsafe bool IsValidObject
        {
            get
            {
                bool valid;
                if (m_pOwnedObject != null)
                {
                    valid = true;
                }
                else
                {
                    valid = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return valid;
            }
        }

        /// <summary>
        /// Falls back to the weak graphics handle only when nothing is owned, and throws the
        /// disposed-object exception on a null result.
        /// </summary>
        protected unsafe global::TemporaryGraphicsManager* getValidObject()
        {
            global::TemporaryGraphicsManager* result;
            global::TemporaryGraphicsManager* owned = m_pOwnedObject;
            if (owned != null)
            {
                result = owned;
            }
            else
            {
                result = m_wpRefObject.getValidPtr();
            }
            if (result == null)
            {
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\gensrc\\APITemporaryGraphicsManagerProxy.cpp", 226, "Autodesk::Revit::Proxy::DB::TemporaryGraphicsManagerProxy::getValidObject"), "Cannot access disposed object of type TemporaryGraphicsManager.");
            }
            GC.KeepAlive(this);
            return result;
        }

        internal unsafe global::TemporaryGraphicsManager* getNativeObjectAsTemporaryGraphicsManager()
        {
            return getValidObject();
        }

        /// <summary>
        /// Disposes the weak handle in finally so it is released even if freeing the owned manager
        /// throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseOwned();
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace b
{
    /// <summary>
    /// A serializable exception whose three constructors pass their arguments straight to
    /// System.Exception.
    /// </summary>
    [System.Serializable]
    class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
        /// <summary>
        /// Lets a serializer rebuild the exception from SerializationInfo, restoring what the base
        /// class stored.
        /// </summary>
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public Exception(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
