/*
 * Wraps native data-storage and face-second-derivatives objects in managed proxies that follow the
 * .NET dispose pattern. The data-storage proxy only keeps a pointer and routes disposal to its
 * ElementProxy base. The derivatives proxy owns its pointer and releases it either on Dispose() or
 * from the finalizer, then clears it so that later access through getValidObject throws.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.ExtensibleStorage
{
	internal class DataStorageProxy : ElementProxy
	{
		protected unsafe global::DataStorage* m_pNativeObject;

		/// <summary>
		/// A data storage is an element that its document keeps, so the proxy only holds the pointer
		/// and owned is not read.
		/// </summary>
		internal unsafe DataStorageProxy(global::DataStorage* pNativeObj, bool owned)
		{
			m_pNativeObject = pNativeObj;
		}

		private void Destroy()
		{
			ReleaseUnmanagedResources(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void FinalizeUnmanaged()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		/// <summary>
		/// This method has no body here, so neither disposal path releases anything for this class,
		/// though a derived proxy can override it.
		/// </summary>
		internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// On explicit disposal, Destroy runs first, and the finally block still calls
			// base.Dispose(true) even though the try block returns.
			if (disposing)
			{
				try
				{
					Destroy();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			try
			{
				FinalizeUnmanaged();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
namespace Autodesk.Revit.Proxy.DB
{
	internal class FaceSecondDerivativesProxy : IDisposable
	{
		protected unsafe global::FaceSecondDerivatives* m_pOwnedObject;

		internal unsafe FaceSecondDerivativesProxy(global::FaceSecondDerivatives* @object)
		{
			// The pointer is stored before the null check, so a null argument throws
			// ArgumentNullExceptionProxy naming "object" and the caller gets no proxy.
			m_pOwnedObject = @object;
			if (@object == null)
			{
				throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\gensrc\\APIFaceSecondDerivativesProxy.cpp", 28, "Autodesk::Revit::Proxy::DB::FaceSecondDerivativesProxy::FaceSecondDerivativesProxy"), "object");
			}
		}

		~FaceSecondDerivativesProxy()
		{
			Dispose(disposing: false);
		}

		private void Destroy()
		{
			ReleaseUnmanagedResources(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void FinalizeUnmanaged()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// A null pointer means the object was already released, so repeated Dispose calls, or
			// a finalizer run after Dispose, do nothing.
			if (m_pOwnedObject != null)
			{
				// Explicit disposal deletes at once. On the finalizer path, the pointer goes to
				// glc with the discarded-objects hospice if an owner exists; otherwise it is
				// deleted only when IsFlagSet is true, and is left alone if not.
				if (disposing)
				{
					global::Module1.delete(m_pOwnedObject, 72uL);
				}
				else if (global::Module1.GetDiscardedObjectsOwner() != null)
				{
					global::Module1.glc(global::Module1.GetDiscardedObjectsHospice(global::Module1.GetDiscardedObjectsOwner()), m_pOwnedObject);
				}
				else if (global::Module1.IsFlagSet())
				{
					global::Module1.delete(m_pOwnedObject, 72uL);
				}
				m_pOwnedObject = null;
			}
		}

		/// <summary>
		/// After release this throws InvalidObjectExceptionProxy instead of handing out a null
		/// pointer.
		/// </summary>
		protected unsafe global::FaceSecondDerivatives* getValidObject()
		{
			global::FaceSecondDerivatives* ptr = m_pOwnedObject;
			if (ptr == null)
			{
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\API\\APIDBAPI\\gensrc\\APIFaceSecondDerivativesProxy.cpp", 140, "Autodesk::Revit::Proxy::DB::FaceSecondDerivativesProxy::getValidObject"), "Cannot access disposed object of type FaceSecondDerivatives.");
			}
			return ptr;
		}

		internal unsafe global::FaceSecondDerivatives* getNativeObjectAsFaceSecondDerivatives()
		{
			return getValidObject();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseUnmanagedResources(disposing: true);
				GC.SuppressFinalize(this);
				return;
			}
			ReleaseUnmanagedResources(disposing: false);
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			// KeepAlive keeps the proxy reachable until disposal finishes, so its finalizer cannot
			// run during the release.
			GC.KeepAlive(this);
		}
	}
}
