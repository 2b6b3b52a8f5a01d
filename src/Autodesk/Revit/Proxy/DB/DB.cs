namespace Autodesk.Revit.Proxy.DB
{
    internal enum BooleanOperationsTypeProxy
    {
        Union,
        Difference,
        Intersect
    }
    internal enum FindReferenceTargetProxy
    {
        Element = 1,
        Mesh = 2,
        Edge = 4,
        Curve = 8,
        Face = 0x10,
        /// <summary>
        /// All equals 1|2|4|8|0x10; add any new flag to it.
        /// </summary>
        All = 0x1F
    }
    /// <summary>
    /// The next two mirror the native FailureSeverity.Enum and ModifierType.Enum, with which they
    /// are exchanged as ints.
    /// </summary>
    internal enum FailureSeverityProxy
    {
    }
    internal enum ModifierTypeProxy
    {
    }
}
