// Stand-in for the host program's native core: the native types that the library reaches only
// through pointers. They are empty, but for the few fields the library's own code reads or writes;
// the real layouts belong to the host, which is not rebuilt here.

internal struct ElementId
{
    internal long Value;
}

internal struct DiscardedObjectsHospice
{
    internal struct CriticalBlock { }
}

internal struct ReferenceableClass
{
    internal struct ProxyHolder { }
}

internal enum Err { }

internal struct BooleanOperationsType { internal enum Enum { } }
internal struct gbXMLBuildingType { internal enum Enum { } }
internal struct StructuralSectionShape { internal enum Enum { } }
internal struct FailureSeverity { internal enum Enum { } }
internal struct FindReferenceTarget { internal enum Enum { } }
internal struct ModifierType { internal enum Enum { } }

/// <summary>
/// Empty here, unlike the Windows CRITICAL_SECTION, which holds 40 bytes of lock state on a 64-bit
/// host, so an instance of this stub cannot be passed to the Windows critical-section functions.
/// </summary>
internal struct _RTL_CRITICAL_SECTION { }
internal struct AddInId { }
internal struct ADocument { }
internal struct ApplicationException { }
internal struct ArcHandle { }
internal struct AssetHandle { }
internal struct AString { }
internal struct BboSourceHandle { }
internal struct BbqSourceHandle { }
internal struct BooleanOperationsUtils { }
internal struct BooleanOpsHandle { }
internal struct CDumpContext { }
internal struct CentralFileCommunicationException { }
internal struct CentralModelAccessDeniedException { }
internal struct CentralModelAlreadyExistsException { }
internal struct CentralModelContentionException { }
internal struct CentralModelException { }
internal struct CentralModelHasNewVersionException { }
internal struct CentralModelIncompatibleException { }
internal struct CentralModelIncompatibleMergeException { }
internal struct CentralModelIncompatibleOverwrittenException { }
internal struct CentralModelIncompatibleRelinquishException { }
internal struct CentralModelIncompatibleRollbackException { }
internal struct CentralModelIncompatibleSTCWithoutSaveException { }
internal struct CentralModelIsOldVersionException { }
internal struct CentralModelMissingException { }
internal struct CentralModelVersionArchivedException { }
internal struct CentralModelVersionArchivedOnCheckoutElementsException { }
internal struct CentralModelVersionArchivedOnCheckoutWorksetsException { }
internal struct CheckoutElementsRequestTooLargeException { }
internal struct cj { }
internal struct CurveAPIUtils { }
internal struct CurveAPIUtilsHandle { }
internal struct CurveHandle { }
internal struct CurveLoop { }
internal struct CurveLoopHandle { }
internal struct CurveLoopHolderHandle { }
internal struct CurveLoopListNative { }
internal struct CurveLoopOpenFlagSettingAccessor { }
internal struct DataStorage { }
internal struct DBView3d { }
internal struct DoubleParameterValue { }
internal struct DoubleParameterValueHandle { }
internal struct DoubleParameterValueHolder { }
internal struct ElementFilter { }
internal struct ElementFilterHandle { }
internal struct EoaType { }
internal struct ExportLayerKey { }
internal struct FaceSecondDerivatives { }
internal struct FaceSecondDerivativesHandle { }
internal struct FailureMessage { }
internal struct FailureMessageHandle { }
internal struct FieldLocation { }
internal struct ForgeTypeId { }
internal struct Frame { }
internal struct GArc { }
internal struct GBRep { }
internal struct GCHandleRef { }
internal struct GCurve { }
internal struct Geometry { }
internal struct GeometryHandle { }
internal struct GeometryObjectListNative { }
internal struct GFace { }
internal struct GHermiteSpline { }
internal struct GLine { }
internal struct GNode { }
internal struct GNurbSpline { }
internal struct GRep { }
internal struct GRepHolder { }
internal struct HermiteSplineHandle { }
internal struct HermiteSplineTangents { }
internal struct InCanvasControlData { }
internal struct InCanvasControlDataHandle { }
internal struct Int64Wrapper { }
internal struct LabelUtils { }
internal struct LabelUtilsHandle { }
internal struct LineHandle { }
internal struct MacroData { }
internal struct NativeGraphicsPointer { }
internal struct NativeHandleValue { }
internal struct NativeObjectHandle { }
internal struct NurbSplineHandle { }
internal struct oe { }
internal struct of { }
internal struct OutdatedDirectlyOpenedCentralException { }
internal struct OwnedNativeHandle { }
internal struct Pick { }
internal struct Plane { }
internal struct PrivateReferenceCount { }
internal struct ProxyLink { }
internal struct ProxyLinkGuard { }
internal struct ProxyLinkWrapper { }
internal struct ProxyObject { }
internal struct ReferenceCount { }
internal struct ReferenceHandle { }
internal struct ReferenceIntersector { }
internal struct ReferenceWithContext { }
internal struct ReferenceWithContextHandle { }
internal struct ReferenceWithContextListNative { }
internal struct RenderingAsset { }
internal struct RevitServerCollaborationNotAvailableNativeException { }
internal struct RevitServerCommunicationNativeException { }
internal struct RevitServerInternalNativeException { }
internal struct RevitServerLowDiskSpaceNativeException { }
internal struct RevitServerModelAlreadyExistsNativeException { }
internal struct RevitServerModelNameBreaksConventionNativeException { }
internal struct RevitServerNativeException { }
internal struct RevitServerUnauthenticatedUserNativeException { }
internal struct RevitServerUnauthorizedNativeException { }
internal struct ServerModelCorruptedException { }
internal struct SolidBodyHandle { }
internal struct SolidOptions { }
internal struct SpecialParameterValue { }
internal struct SpecialParameterValueHolder { }
/// <summary>
/// Empty here, unlike the Windows VARIANT, which is 24 bytes on a 64-bit host, so only a pointer to
/// a tagVARIANT can stand for a real one.
/// </summary>
internal struct tagVARIANT { }
internal struct TemporaryGraphicsManager { }
internal struct ThreadSafeReferenceCount { }
internal struct TransformAPIUtils { }
internal struct TransformHandle { }
internal struct TransformUtilsHandle { }
internal struct TransientGRepKeeper { }
internal struct TransientGRepKeeperHandle { }
internal struct Trf { }
internal struct VertexPair { }
internal struct VertexPairSetListNative { }
internal struct XYZArrayNative { }

namespace d
{
    internal struct __clr_placement_new_t { }
}

namespace OnDetachedField
{
    internal struct OnDetachedFieldConcept { }
}

namespace crs_impl
{
    internal struct ElementIdSetNative { }
    internal struct IntSetNative { }
    internal struct NativeVertexPairSet { }
}

namespace std70
{
    internal struct bbo { }
    internal struct bbq { }
}

namespace std
{
    internal struct NativeCppStruct { }
    internal struct PathStorage { }
    internal struct StdArtBuffer { }
    internal struct StdAulBuffer { }
    internal struct _Container_base0 { }
    internal struct _Fake_allocator { }
    internal struct _Fake_proxy_ptr_impl { }
    internal struct _Iterator_base12 { }
    internal struct _One_then_variadic_args_t { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct _Stop_state { }
    internal struct exception_ptr { }
    internal struct stop_token { }
    internal struct sc { }
    internal struct aly { }
    internal struct alz { }
    internal struct bat { }
    internal struct bau { }
    internal struct bbn { }
    internal struct bbp { }
    internal struct bcm { }
    internal struct bcn { }
    internal struct bco { }
    internal struct bcv { }
    internal struct ber { }
    internal struct bfi { }
    internal struct bfj { }
    internal struct bfq { }
    internal struct bfr { }
    internal struct bgb { }
    internal struct bgc { }
    internal struct cd { }
    internal struct lv { }
    internal struct ny { }
    internal struct oz { }
    internal struct pp { }
    internal struct ss { }
    internal struct su { }
    internal struct ut { }
    internal struct vf { }
    internal struct vg { }
    internal struct vh { }
    internal struct vi { }
    internal struct vl { }
    internal struct vn { }
    internal struct vp { }
    internal struct vt { }
    internal struct wx { }
    internal struct wy { }
    internal struct wz { }
    internal struct st { internal struct _Bxty { } }
    internal struct rh { internal struct _Bxty { } }
    /// <summary>
    /// Has no named values here, unlike std::memory_order, which names relaxed, consume, acquire,
    /// release, acq_rel and seq_cst.
    /// </summary>
    internal enum memory_order { }
}

namespace std.filesystem
{
    internal struct path { }
}

namespace ATL
{
    internal struct BstrWrapper { }
    internal struct CAtlReleaseManagedClassFactories { }
    internal struct CAtlStringMgr { }
    internal struct CComCriticalSection { }
    internal struct CComVariant { }
    internal struct CFileTimeSpan { }
    internal struct CHandle { }
    internal struct CNilStringData { }
    internal struct IAtlStringMgr { }
    internal struct ProxyReference { }
    internal struct StringData { }
    internal struct dl { }
}

namespace ATL.ATLImplementationDetails
{
    internal struct CAtlStringMgrStaticInitializer { }
}

namespace CoordinateSystems
{
    internal struct AvuNative { }
    internal struct avv { }
    internal struct ayh { }
    internal struct ayx { }
    internal struct bbh { }
    internal struct bbr { }
    internal struct bbs { }
    internal struct bcj { }
    internal struct bcq { }
    internal struct bcr { }
    internal struct bcs { }
    internal struct bcw { }
    internal struct bdn { }
    internal struct bdw { }
    internal struct bdx { }
    internal struct bek { }
    internal struct beq { }
    internal struct bff { }
    internal struct bfh { }
    internal struct bfm { }
    internal struct bfn { }
}

namespace XYZUtils
{
    internal struct XYZ
    {
        internal double x, y, z;
    }
}

namespace UVUtils
{
    internal struct UV
    {
        internal double u, v;
    }
}

namespace APIUnmanagedBoxes
{
    internal struct UnmanagedBox { }
}
