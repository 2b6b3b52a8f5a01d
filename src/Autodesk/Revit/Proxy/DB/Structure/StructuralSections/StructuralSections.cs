namespace Autodesk.Revit.Proxy.DB.Structure.StructuralSections
{
    /// <summary>
    /// Mirrors the native StructuralSectionShape.Enum, with which it is exchanged as an int.
    /// </summary>
    internal enum StructuralSectionShapeProxy
    {
    }
}
