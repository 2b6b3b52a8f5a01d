/*
 * Checks how proxies own, release and lose their native objects, with blocks from Module1.@new and
 * Module1.IsLiveBlock showing whether a block was freed. Module1.DiscardedObjectsOwner and
 * Module1.HostFlag are static and shared, so Dispose resets both after each test. The cases are
 * explicit Dispose, the finalizer path through ReleaseUnmanagedResources(false), and non-owning
 * proxies that reach their object through a weak link. Also covered are creator factories,
 * WeakObjectHandle relinking, and the take, peek, move, release and scalar deleting helpers.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class LifetimeTests : IDisposable
{
    public void Dispose()
    {
        // xUnit calls Dispose after each test. Without the reset, an owner or flag left by one
        // test would change which finalizer branch the next one takes.
        Module1.DiscardedObjectsOwner = null;
        Module1.HostFlag = false;
    }

    [Fact]
    public void Dispose_FreesTheOwnedObject_AndLaterUseThrows()
    {
        // With ownership true, Dispose must free the block and make the proxy invalid. Any later
        // access throws InvalidObjectExceptionProxy.
        InCanvasControlData* data = (InCanvasControlData*)Module1.@new(48);
        InCanvasControlDataProxy proxy = new InCanvasControlDataProxy(data, true);
        Assert.Equal((nint)data, (nint)proxy.getNativeObjectAsInCanvasControlData());
        proxy.Dispose();
        Assert.False(Module1.IsLiveBlock(data));
        Assert.False(proxy.IsValidObject);
        Assert.Throws<InvalidObjectExceptionProxy>(() => proxy.getNativeObjectAsInCanvasControlData());

        TemporaryGraphicsManager* manager = (TemporaryGraphicsManager*)Module1.@new(72);
        TemporaryGraphicsManagerProxy managerProxy = new TemporaryGraphicsManagerProxy(manager, true);
        managerProxy.Dispose();
        Assert.False(Module1.IsLiveBlock(manager));
        Assert.Throws<InvalidObjectExceptionProxy>(() => managerProxy.getNativeObjectAsTemporaryGraphicsManager());

        FaceSecondDerivatives* derivatives = (FaceSecondDerivatives*)Module1.@new(72);
        // The FaceSecondDerivatives and Plane proxies take no ownership flag, yet Dispose still
        // frees their blocks.
        FaceSecondDerivativesProxy derivativesProxy = new FaceSecondDerivativesProxy(derivatives);
        derivativesProxy.Dispose();
        Assert.False(Module1.IsLiveBlock(derivatives));
        Assert.Throws<InvalidObjectExceptionProxy>(() => derivativesProxy.getNativeObjectAsFaceSecondDerivatives());

        Plane* plane = (Plane*)Module1.@new(32);
        PlaneProxy planeProxy = new PlaneProxy(plane);
        planeProxy.Dispose();
        Assert.False(Module1.IsLiveBlock(plane));
        // Converting a disposed PlaneProxy to native throws, and the message names the Plane type.
        var thrown = Assert.Throws<InvalidObjectExceptionProxy>(() => Module1.ConvertPlaneToNative(planeProxy, (Plane**)Module1.@new(8), null));
        Assert.Contains("Plane", thrown.Message);
    }

    [Fact]
    public void FinalizerPath_DiscardsWithAnOwner_DestroysOnlyWhenTheFlagIsSet_ElseLeavesTheObject()
    {
        // With an owner set, the finalizer path records the (owner, object) pair in
        // DiscardedObjects instead of freeing. The block stays live, while the proxy is already
        // invalid.
        ReferenceWithContext* discarded = (ReferenceWithContext*)Module1.@new(24);
        ReferenceWithContextProxy proxy = new ReferenceWithContextProxy(discarded, true);
        Module1.DiscardedObjectsOwner = Module1.@new(8);
        proxy.ReleaseUnmanagedResources(false);
        Assert.Contains(((nint)Module1.DiscardedObjectsOwner, (nint)discarded), Module1.DiscardedObjects);
        Assert.True(Module1.IsLiveBlock(discarded));
        Assert.Throws<InvalidObjectExceptionProxy>(() => proxy.getNativeObjectAsReferenceWithContext());

        // With no owner and HostFlag false, the object is neither recorded nor destroyed, and its
        // block simply stays live.
        Module1.DiscardedObjectsOwner = null;
        FaceSecondDerivatives* derivatives = (FaceSecondDerivatives*)Module1.@new(72);
        new FaceSecondDerivativesProxy(derivatives).ReleaseUnmanagedResources(false);
        Assert.True(Module1.IsLiveBlock(derivatives));

        // With HostFlag true and no owner, the same call destroys the object.
        Module1.HostFlag = true;
        InCanvasControlData* destroyed = (InCanvasControlData*)Module1.@new(48);
        new InCanvasControlDataProxy(destroyed, true).ReleaseUnmanagedResources(false);
        Assert.False(Module1.IsLiveBlock(destroyed));

        // A proxy that is dropped without Dispose takes the same path from its finalizer.
        FaceSecondDerivatives* dropped = (FaceSecondDerivatives*)Module1.@new(72);
        // HostFlag is still true here, and with an owner set the test expects the pair to be
        // recorded.
        Module1.DiscardedObjectsOwner = Module1.@new(8);
        // The proxy is created in a separate frame so no local here keeps it reachable. The
        // collection can finalize it, and WaitForPendingFinalizers runs the finalizer before the
        // assertion.
        DropProxyOf(dropped);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.Contains(((nint)Module1.DiscardedObjectsOwner, (nint)dropped), Module1.DiscardedObjects);
    }

    /// <summary>
    /// NoInlining keeps the proxy local inside its own frame. If the method were inlined, the proxy
    /// could stay reachable from the test's frame during the collection.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void DropProxyOf(FaceSecondDerivatives* derivatives)
    {
        long handle = (long)derivatives;
        FaceSecondDerivativesProxy proxy = null;
        // The handle word carries the native pointer. The conversion wraps it in a new proxy that
        // becomes unreachable when this method returns.
        Module1.ConvertNativeToFaceSecondDerivatives((FaceSecondDerivativesHandle*)&handle, ref proxy);
    }

    [Fact]
    public void ProxyThatDoesNotOwn_ReachesItsObjectThroughTheWeakLink()
    {
        InCanvasControlData* data = (InCanvasControlData*)Module1.@new(48);
        // With ownership false, the proxy reaches the block until Dispose but does not free it.
        InCanvasControlDataProxy proxy = new InCanvasControlDataProxy(data, false);
        Assert.True(proxy.IsValidObject);
        Assert.Equal((nint)data, (nint)proxy.getNativeObjectAsInCanvasControlData());
        proxy.Dispose();
        Assert.True(Module1.IsLiveBlock(data));
        // After Dispose the proxy is invalid, while the native block remains live.
        Assert.False(proxy.IsValidObject);

        // A proxy over null is invalid from the start.
        Assert.False(new InCanvasControlDataProxy(null, false).IsValidObject);
    }

    [Fact]
    public void CreatorFactories_WrapTheObject()
    {
        DataStorage* storage = (DataStorage*)Module1.@new(16);
        // The creators return the base proxy type, so the type check confirms which concrete proxy
        // was built.
        Assert.IsType<DataStorageProxy>(Module1.DataStorageProxy_DataStorage_Creator(storage, false));

        TemporaryGraphicsManager* manager = (TemporaryGraphicsManager*)Module1.@new(72);
        var owner = (TemporaryGraphicsManagerProxy)Module1.TemporaryGraphicsManagerProxy_TemporaryGraphicsManager_Creator(manager, true);
        Assert.True(owner.IsValidObject);
        // A non-owning proxy from this creator reports invalid and throws on access. The
        // non-owning InCanvasControlDataProxy above, by contrast, stays valid through its weak
        // link.
        var notOwner = (TemporaryGraphicsManagerProxy)Module1.TemporaryGraphicsManagerProxy_TemporaryGraphicsManager_Creator(manager, false);
        Assert.False(notOwner.IsValidObject);
        Assert.Throws<InvalidObjectExceptionProxy>(() => notOwner.getNativeObjectAsTemporaryGraphicsManager());
    }

    private static InCanvasControlDataHandle* LinkOf(WeakObjectHandle weak)
    {
        // m_weakPtr is private, so reflection reads it. Pointer.Unbox turns the boxed pointer back
        // into the link block's address.
        object field = typeof(WeakObjectHandle).GetField("m_weakPtr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(weak);
        return (InCanvasControlDataHandle*)Pointer.Unbox(field);
    }

    [Fact]
    public void WeakObjectHandle_LinksTheTarget_AndDropsEachEarlierLink()
    {
        InCanvasControlData* first = (InCanvasControlData*)Module1.@new(48), second = (InCanvasControlData*)Module1.@new(48);
        WeakObjectHandle weak = new WeakObjectHandle();
        // Each assign makes a new link. Reassigning frees the previous link but never the targets,
        // as the final assertion confirms.
        weak.assign(first);
        InCanvasControlDataHandle* firstLink = LinkOf(weak);
        Assert.Equal((nint)first, (nint)weak.getValidPtr());
        weak.assign(second);
        Assert.False(Module1.IsLiveBlock(firstLink));
        Assert.Equal((nint)second, (nint)weak.getValidPtr());

        // Assigning null still leaves a link in place, yet the handle is invalid and getValidPtr
        // throws.
        weak.assign(null);
        Assert.True(LinkOf(weak) != null);
        Assert.False(weak.isValid());
        Assert.Throws<InvalidObjectExceptionProxy>(() => weak.getValidPtr());

        InCanvasControlDataHandle* lastLink = LinkOf(weak);
        // Dispose frees the last link, after which getValidPtr also throws.
        weak.Dispose();
        Assert.False(Module1.IsLiveBlock(lastLink));
        Assert.Throws<InvalidObjectExceptionProxy>(() => weak.getValidPtr());
        Assert.True(Module1.IsLiveBlock(first) && Module1.IsLiveBlock(second));
    }

    [Fact]
    public void UtilsLinks_SetAndGet_AndDeleteFreesTheHandleOnlyWithBitOne()
    {
        LabelUtils* utils = (LabelUtils*)Module1.@new(16);
        LabelUtilsHandle* handle = (LabelUtilsHandle*)Module1.@new(8);
        // Set stores the utils pointer in the handle and Get reads it back. Storing null clears
        // it.
        Module1.SetLabelUtils(handle, utils);
        Assert.Equal((nint)utils, (nint)Module1.GetLabelUtils(handle));
        Module1.SetLabelUtils(handle, null);
        Assert.True(Module1.GetLabelUtils(handle) == null);

        TransformAPIUtils* transformUtils = (TransformAPIUtils*)Module1.@new(16);
        TransformUtilsHandle* transformHandle = (TransformUtilsHandle*)Module1.@new(8);
        Module1.SetTransformUtils(transformHandle, transformUtils);
        // Flag 0 clears the stored pointer but keeps the handle block, and flag 1 also frees the
        // handle. Neither frees the utils object.
        Module1.DeleteTransformUtilsHandle(transformHandle, 0);
        Assert.True(Module1.IsLiveBlock(transformHandle));
        Assert.True(Module1.GetTransformUtils(transformHandle) == null);
        Module1.DeleteTransformUtilsHandle(transformHandle, 1);
        Assert.False(Module1.IsLiveBlock(transformHandle));
        Assert.True(Module1.IsLiveBlock(transformUtils));
    }

    [Fact]
    public void OwnershipHelpers_TakeClears_PeekKeeps_ReleaseFreesAndClears_MoveEmptiesTheSource()
    {
        GLine* line = (GLine*)Module1.@new(96);
        long handle = (long)line;
        // Peek returns the pointer and leaves the handle set. Take returns it and zeroes the
        // handle, leaving the caller as owner.
        Assert.Equal((nint)line, (nint)Module1.PeekLine((LineHandle*)&handle));
        Assert.Equal((long)line, handle);
        Assert.Equal((nint)line, (nint)Module1.TakeLine((LineHandle*)&handle));
        Assert.Equal(0, handle);

        handle = (long)line;
        // Release frees the line and zeroes the handle. A second Release on the zeroed handle must
        // do nothing.
        Module1.ReleaseLine((LineHandle*)&handle);
        Assert.Equal(0, handle);
        Assert.False(Module1.IsLiveBlock(line));
        Module1.ReleaseLine((LineHandle*)&handle);

        long source = 77, target = 0;
        // The move copies the word into the target and zeroes the source.
        Module1.MoveCurve((CurveHandle*)&target, (CurveHandle*)&source);
        Assert.Equal((77L, 0L), (target, source));
    }

    [Fact]
    public void ScalarDeletingDelete_BitOneFrees_BitFourChoosesTheSizedDelete()
    {
        GArc* arc = (GArc*)Module1.@new(136);
        // Bit 1 of the flag decides whether the block is freed, so 0 leaves it live.
        Module1.DeleteArc(arc, 0);
        Assert.True(Module1.IsLiveBlock(arc));
        Module1.DeleteArc(arc, 1);
        Assert.False(Module1.IsLiveBlock(arc));

        arc = (GArc*)Module1.@new(136);
        // 5 sets bits 1 and 4, so the block is freed through the sized delete.
        Module1.DeleteArc(arc, 5);
        Assert.False(Module1.IsLiveBlock(arc));
        // The sized delete passes 136 bytes, so a block of another size is refused.
        GArc* small = (GArc*)Module1.@new(8);
        // An 8-byte block fails the sized delete with InvalidOperationException. Flag 1, without
        // bit 4, then frees it without a size.
        Assert.Throws<InvalidOperationException>(() => Module1.DeleteArc(small, 5));
        Module1.DeleteArc(small, 1);

        TemporaryGraphicsManager* manager = (TemporaryGraphicsManager*)Module1.@new(16);
        // This manager block is 16 bytes, and flag 1 frees it without the sized path.
        Module1.DeleteTemporaryGraphicsManager(manager, 1);
        Assert.False(Module1.IsLiveBlock(manager));
    }

    [Fact]
    public void Holders_MoveTakeAndRelease()
    {
        DoubleParameterValue* value = (DoubleParameterValue*)Module1.@new(32);
        long holder = (long)value, handle = 0;
        // The move hands the value from the holder to the handle and zeroes the holder.
        Module1.MoveDoubleParameterValue((DoubleParameterValueHandle*)&handle, (DoubleParameterValueHolder*)&holder, null);
        Assert.Equal(((long)value, 0L), (handle, holder));
        // Storing the value back and releasing it frees the value and zeroes the holder.
        Module1.StoreDoubleParameterValue((DoubleParameterValueHolder*)&holder, value);
        Module1.ReleaseDoubleParameterValue((DoubleParameterValueHolder*)&holder);
        Assert.Equal(0, holder);
        Assert.False(Module1.IsLiveBlock(value));

        SpecialParameterValue* special = (SpecialParameterValue*)Module1.@new(32);
        holder = (long)special;
        // Take returns the pointer and clears the holder without freeing anything.
        Assert.Equal((nint)special, (nint)Module1.TakeSpecialParameterValue((SpecialParameterValueHolder*)&holder));
        Assert.Equal(0, holder);

        CurveLoop* loop = (CurveLoop*)Module1.@new(40);
        CurveLoopHandle* loopHolder = (CurveLoopHandle*)Module1.@new(8);
        Module1.InitCurveLoopHolder(loopHolder, loop);
        // Unlike the utils handle, flag 0 here frees the held loop and zeroes the word but keeps
        // the holder block. Flag 1 then frees the holder itself.
        Module1.DeleteCurveLoopHolder(loopHolder, 0);
        Assert.False(Module1.IsLiveBlock(loop));
        Assert.Equal(0, *(long*)loopHolder);
        Module1.DeleteCurveLoopHolder(loopHolder, 1);
        Assert.False(Module1.IsLiveBlock(loopHolder));
    }

    [Fact]
    public void ReleaseContainerBuffer_FreesOnceAndClears()
    {
        void* buffer = Module1.iaz(4, 16);
        // The slot word holds the buffer pointer. Releasing frees the block and zeroes the slot,
        // so the second release on the zero slot must do nothing.
        long slot = (long)buffer;
        Module1.ReleaseContainerBuffer((CoordinateSystems.avv*)&slot);
        Assert.Equal(0, slot);
        Assert.False(Module1.IsLiveBlock(buffer));
        Module1.ReleaseContainerBuffer((CoordinateSystems.avv*)&slot);

        slot = (long)Module1.iaz(2, 8);
        // ReleaseAyhStorage must likewise tolerate a second call and leave the slot at zero.
        Module1.ReleaseAyhStorage((CoordinateSystems.ayh*)&slot);
        Module1.ReleaseAyhStorage((CoordinateSystems.ayh*)&slot);
        Assert.Equal(0, slot);
    }
}
